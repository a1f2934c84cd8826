/*
 * Defines five row wrappers over Artemis.AutoMidClass, one per table: UserSet, Lastword, ToName,
 * Greetings and Type. Each constructor follows the same order: set the table name, declare typed
 * columns and the primary key in TypeApp, copy those columns into DataApp, add one blank row and
 * set Index to 0. The typed properties then read and write that current row through M_GetValue and
 * M_SetValue by column name. Each property string must therefore match its column name exactly.
 * Lastword_Class, ToName_Class and Greetings_Class back the picker lists in AddDataWindow.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Artemis;

public class UserSet_Class : Artemis.AutoMidClass
{
/// <summary>
/// The column declarations must come before the copy loop, because the loop reads TypeApp.Columns
/// to build DataApp.
/// </summary>
public UserSet_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "UserSet";
this.@TypeApp.Columns.Add("cID", typeof(System.Int32));
this.@TypeApp.Columns.Add("sUser", typeof(System.String));
this.@TypeApp.Columns.Add("sPassWord", typeof(System.String));
this.@TypeApp.Columns.Add("sMaiLAddr", typeof(System.String));
this.@TypeApp.Columns.Add("sSMTP", typeof(System.String));
// The key is set on TypeApp only. The copy loop below passes just name and type, so DataApp gets
// no primary key.
DataColumn[] p1 = { this.@TypeApp.Columns["cID"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "UserSet";

  int j;
  
  j = 0;
  while(j <= this.@TypeApp.Columns.Count - 1) {
    // Caption equals the column name when none is set, as here, so DataApp ends up with the same
    // names and types in the same order.
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
// Starts the table with one empty row, so the properties have a row at Index 0 to read and write
// right after construction.
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  /// <summary>
  /// The as cast gives null for any stored value that is not a boxed Int32, not only for DBNull.
  /// </summary>
  public System.Nullable<System.Int32> cID { 
			// A missing value (DBNull) comes back as null, as the nullable property type allows.
			get{ return this.M_GetValue("cID") as System.Nullable<System.Int32>; }
			set{ this.M_SetValue("cID",value); }
		}
public System.String sUser { 
			get{ return this.M_GetValue("sUser") as System.String; }
			set{ this.M_SetValue("sUser",value); }
		}
public System.String sPassWord { 
			get{ return this.M_GetValue("sPassWord") as System.String; }
			set{ this.M_SetValue("sPassWord",value); }
		}
public System.String sMaiLAddr { 
			get{ return this.M_GetValue("sMaiLAddr") as System.String; }
			set{ this.M_SetValue("sMaiLAddr",value); }
		}
public System.String sSMTP { 
			get{ return this.M_GetValue("sSMTP") as System.String; }
			set{ this.M_SetValue("sSMTP",value); }
		}
  
}

  

public class Lastword_Class : Artemis.AutoMidClass
{
/// <summary>
/// Same pattern with three string columns, keyed by cLastword. AddDataWindow shows the sLastword
/// column in mode 2.
/// </summary>
public Lastword_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "Lastword";
this.@TypeApp.Columns.Add("cLastword", typeof(System.String));
this.@TypeApp.Columns.Add("sLastword", typeof(System.String));
this.@TypeApp.Columns.Add("sLastwordSub", typeof(System.String));
DataColumn[] p1 = { this.@TypeApp.Columns["cLastword"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "Lastword";

  int j;
  
  j = 0;
  while(j <= this.@TypeApp.Columns.Count - 1) {
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  public System.String cLastword { 
			get{ return this.M_GetValue("cLastword") as System.String; }
			set{ this.M_SetValue("cLastword",value); }
		}
public System.String sLastword { 
			get{ return this.M_GetValue("sLastword") as System.String; }
			set{ this.M_SetValue("sLastword",value); }
		}
public System.String sLastwordSub { 
			get{ return this.M_GetValue("sLastwordSub") as System.String; }
			set{ this.M_SetValue("sLastwordSub",value); }
		}
  
}

  

public class ToName_Class : Artemis.AutoMidClass
{
/// <summary>
/// Keyed by cToName. AddDataWindow shows the sToName column in mode 0.
/// </summary>
public ToName_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "ToName";
this.@TypeApp.Columns.Add("cToName", typeof(System.String));
this.@TypeApp.Columns.Add("sToName", typeof(System.String));
this.@TypeApp.Columns.Add("sToNameSub", typeof(System.String));
DataColumn[] p1 = { this.@TypeApp.Columns["cToName"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "ToName";

  int j;
  
  j = 0;
  while(j <= this.@TypeApp.Columns.Count - 1) {
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  public System.String cToName { 
			get{ return this.M_GetValue("cToName") as System.String; }
			set{ this.M_SetValue("cToName",value); }
		}
public System.String sToName { 
			get{ return this.M_GetValue("sToName") as System.String; }
			set{ this.M_SetValue("sToName",value); }
		}
public System.String sToNameSub { 
			get{ return this.M_GetValue("sToNameSub") as System.String; }
			set{ this.M_SetValue("sToNameSub",value); }
		}
  
}

  

/// <summary>
/// Row wrapper for the Greetings table of greetings, keyed by cGreetings.
/// </summary>
public class Greetings_Class : Artemis.AutoMidClass
{
/// <summary>
/// AddDataWindow shows sGreetings in mode 1 and appends Mail sGreetings values to the rows it loads
/// from this table.
/// </summary>
public Greetings_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "Greetings";
this.@TypeApp.Columns.Add("cGreetings", typeof(System.String));
this.@TypeApp.Columns.Add("sGreetings", typeof(System.String));
this.@TypeApp.Columns.Add("sGreetingsSub", typeof(System.String));
DataColumn[] p1 = { this.@TypeApp.Columns["cGreetings"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "Greetings";

  int j;
  
  j = 0;
  while(j <= this.@TypeApp.Columns.Count - 1) {
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  public System.String cGreetings { 
			get{ return this.M_GetValue("cGreetings") as System.String; }
			set{ this.M_SetValue("cGreetings",value); }
		}
public System.String sGreetings { 
			get{ return this.M_GetValue("sGreetings") as System.String; }
			set{ this.M_SetValue("sGreetings",value); }
		}
public System.String sGreetingsSub { 
			get{ return this.M_GetValue("sGreetingsSub") as System.String; }
			set{ this.M_SetValue("sGreetingsSub",value); }
		}
  
}

  

public class Type_Class : Artemis.AutoMidClass
{
/// <summary>
/// Two columns, keyed by the Int32 cTYPEID, which has the same name and type as the cTYPEID column
/// of Mail_Class.
/// </summary>
public Type_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "Type";
this.@TypeApp.Columns.Add("cTYPEID", typeof(System.Int32));
this.@TypeApp.Columns.Add("sTypeName", typeof(System.String));
DataColumn[] p1 = { this.@TypeApp.Columns["cTYPEID"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "Type";

  int j;
  
  j = 0;
  while(j <= this.@TypeApp.Columns.Count - 1) {
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  public System.Nullable<System.Int32> cTYPEID { 
			// Like cID, a missing value comes back as null.
			get{ return this.M_GetValue("cTYPEID") as System.Nullable<System.Int32>; }
			set{ this.M_SetValue("cTYPEID",value); }
		}
public System.String sTypeName { 
			get{ return this.M_GetValue("sTypeName") as System.String; }
			set{ this.M_SetValue("sTypeName",value); }
		}
  
}
