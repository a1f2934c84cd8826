-- Schema of the SQLite file MailAssistant.db that the dialogs open (ststicdata.dbname).
-- Make it with: sqlite3 MailAssistant.db < MailAssistant.sql
CREATE TABLE UserSet (cID INTEGER PRIMARY KEY, sUser TEXT, sPassWord TEXT, sMaiLAddr TEXT, sSMTP TEXT);
CREATE TABLE Lastword (cLastword TEXT PRIMARY KEY, sLastword TEXT, sLastwordSub TEXT);
CREATE TABLE ToName (cToName TEXT PRIMARY KEY, sToName TEXT, sToNameSub TEXT);
CREATE TABLE Greetings (cGreetings TEXT PRIMARY KEY, sGreetings TEXT, sGreetingsSub TEXT);
CREATE TABLE Type (cTYPEID INTEGER PRIMARY KEY, sTypeName TEXT);
CREATE TABLE Mail (cMail TEXT PRIMARY KEY, sMail TEXT, sTitle TEXT, sToName TEXT, sGreetings TEXT, sText TEXT, sLastword TEXT,
  sAdds1 TEXT, sAdds2 TEXT, sAdds3 TEXT, sAdds4 TEXT, sAdds5 TEXT, cTYPEID INTEGER, sAiText1 TEXT, sAiText2 TEXT);
CREATE TABLE J2C (ID TEXT PRIMARY KEY, CHAW TEXT, JPNW TEXT, ENGW TEXT, KORW TEXT, COMW TEXT);
