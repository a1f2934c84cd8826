/*
 * Defines two more row wrappers over Artemis.AutoMidClass: Mail_Class for the Mail table and
 * J2C_Class for the J2C table. Both constructors follow the same order as the other wrappers:
 * table name, typed columns and key in TypeApp, a column-by-column copy into DataApp, one blank
 * row, then Index 0. Properties read and write the current row by column name through M_GetValue
 * and M_SetValue. AddDataWindow sets sGreetings or sLastword on a Mail_Class to a %-wrapped
 * pattern before calling M_DataSelect. It binds J2C_Class results by the JPNW column.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Artemis;

public class Mail_Class : Artemis.AutoMidClass
{
/// <summary>
/// Declares 15 columns, all strings except the Int32 cTYPEID, with cMail as the single key column.
/// </summary>
public Mail_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "Mail";
this.@TypeApp.Columns.Add("cMail", typeof(System.String));
this.@TypeApp.Columns.Add("sMail", typeof(System.String));
this.@TypeApp.Columns.Add("sTitle", typeof(System.String));
this.@TypeApp.Columns.Add("sToName", typeof(System.String));
this.@TypeApp.Columns.Add("sGreetings", typeof(System.String));
this.@TypeApp.Columns.Add("sText", typeof(System.String));
this.@TypeApp.Columns.Add("sLastword", typeof(System.String));
this.@TypeApp.Columns.Add("sAdds1", typeof(System.String));
this.@TypeApp.Columns.Add("sAdds2", typeof(System.String));
this.@TypeApp.Columns.Add("sAdds3", typeof(System.String));
this.@TypeApp.Columns.Add("sAdds4", typeof(System.String));
this.@TypeApp.Columns.Add("sAdds5", typeof(System.String));
this.@TypeApp.Columns.Add("cTYPEID", typeof(System.Int32));
this.@TypeApp.Columns.Add("sAiText1", typeof(System.String));
this.@TypeApp.Columns.Add("sAiText2", typeof(System.String));
// Only TypeApp gets the key. DataApp receives names and types alone from the loop below.
DataColumn[] p1 = { this.@TypeApp.Columns["cMail"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "Mail";

  int j;
  
  j = 0;
  // Copies in declaration order, so DataApp column positions match TypeApp: cMail at 0, sGreetings
  // at 4, cTYPEID at 12.
  while(j <= this.@TypeApp.Columns.Count - 1) {
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
// The blank row gives the setters a row at Index 0, which is why AddDataWindow can set sGreetings
// or sLastword right after construction and before selecting.
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  public System.String cMail { 
			get{ return this.M_GetValue("cMail") as System.String; }
			set{ this.M_SetValue("cMail",value); }
		}
public System.String sMail { 
			get{ return this.M_GetValue("sMail") as System.String; }
			set{ this.M_SetValue("sMail",value); }
		}
public System.String sTitle { 
			get{ return this.M_GetValue("sTitle") as System.String; }
			set{ this.M_SetValue("sTitle",value); }
		}
public System.String sToName { 
			get{ return this.M_GetValue("sToName") as System.String; }
			set{ this.M_SetValue("sToName",value); }
		}
/// <summary>
/// AddDataWindow stores a pattern such as "%ab%" here, rather than a greeting, before calling
/// M_DataSelect.
/// </summary>
public System.String sGreetings { 
			get{ return this.M_GetValue("sGreetings") as System.String; }
			set{ this.M_SetValue("sGreetings",value); }
		}
public System.String sText { 
			get{ return this.M_GetValue("sText") as System.String; }
			set{ this.M_SetValue("sText",value); }
		}
public System.String sLastword { 
			get{ return this.M_GetValue("sLastword") as System.String; }
			set{ this.M_SetValue("sLastword",value); }
		}
public System.String sAdds1 { 
			get{ return this.M_GetValue("sAdds1") as System.String; }
			set{ this.M_SetValue("sAdds1",value); }
		}
public System.String sAdds2 { 
			get{ return this.M_GetValue("sAdds2") as System.String; }
			set{ this.M_SetValue("sAdds2",value); }
		}
public System.String sAdds3 { 
			get{ return this.M_GetValue("sAdds3") as System.String; }
			set{ this.M_SetValue("sAdds3",value); }
		}
public System.String sAdds4 { 
			get{ return this.M_GetValue("sAdds4") as System.String; }
			set{ this.M_SetValue("sAdds4",value); }
		}
public System.String sAdds5 { 
			get{ return this.M_GetValue("sAdds5") as System.String; }
			set{ this.M_SetValue("sAdds5",value); }
		}
/// <summary>
/// The as cast also gives null for any stored value that is not boxed as an Int32.
/// </summary>
public System.Nullable<System.Int32> cTYPEID { 
			// An empty cTYPEID comes back as null.
			get{ return this.M_GetValue("cTYPEID") as System.Nullable<System.Int32>; }
			set{ this.M_SetValue("cTYPEID",value); }
		}
public System.String sAiText1 { 
			get{ return this.M_GetValue("sAiText1") as System.String; }
			set{ this.M_SetValue("sAiText1",value); }
		}
public System.String sAiText2 { 
			get{ return this.M_GetValue("sAiText2") as System.String; }
			set{ this.M_SetValue("sAiText2",value); }
		}
  
}

  

public class J2C_Class : Artemis.AutoMidClass
{
/// <summary>
/// Six string columns keyed by ID. In mode 3, AddDataWindow passes the search text to
/// M_DataSelectObscure and shows JPNW.
/// </summary>
public J2C_Class() : base(4)
{
  this.AutoSqlApp.M_TableName = "J2C";
this.@TypeApp.Columns.Add("ID", typeof(System.String));
this.@TypeApp.Columns.Add("CHAW", typeof(System.String));
this.@TypeApp.Columns.Add("JPNW", typeof(System.String));
this.@TypeApp.Columns.Add("ENGW", typeof(System.String));
this.@TypeApp.Columns.Add("KORW", typeof(System.String));
this.@TypeApp.Columns.Add("COMW", typeof(System.String));
DataColumn[] p1 = { this.@TypeApp.Columns["ID"] };
this.@TypeApp.PrimaryKey = p1;
this.@DataApp.TableName = "J2C";

  int j;
  
  j = 0;
  while(j <= this.@TypeApp.Columns.Count - 1) {
    this.@DataApp.Columns.Add(this.@TypeApp.Columns[j].Caption, this.@TypeApp.Columns[j].DataType);
    j++;
  }
// As in Mail_Class, one blank row sits at Index 0 from construction.
this.@DataApp.Rows.Add(this.@DataApp.NewRow());
this.Index = 0;
}

  public System.String ID { 
			get{ return this.M_GetValue("ID") as System.String; }
			set{ this.M_SetValue("ID",value); }
		}
public System.String CHAW { 
			get{ return this.M_GetValue("CHAW") as System.String; }
			set{ this.M_SetValue("CHAW",value); }
		}
/// <summary>
/// AddDataWindow binds this column as DisplayMember, so its value is what RetStr receives in mode
/// 3.
/// </summary>
public System.String JPNW { 
			get{ return this.M_GetValue("JPNW") as System.String; }
			set{ this.M_SetValue("JPNW",value); }
		}
public System.String ENGW { 
			get{ return this.M_GetValue("ENGW") as System.String; }
			set{ this.M_SetValue("ENGW",value); }
		}
public System.String KORW { 
			get{ return this.M_GetValue("KORW") as System.String; }
			set{ this.M_SetValue("KORW",value); }
		}
public System.String COMW { 
			get{ return this.M_GetValue("COMW") as System.String; }
			set{ this.M_SetValue("COMW",value); }
		}
  
}
