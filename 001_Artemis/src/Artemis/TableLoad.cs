/*
 * A DataTable subclass that fills itself from a database query, from delimited text lines held in
 * an AutoLoad, or from JSON or XML text. For queries it picks an ODBC, Oracle, SQLite or OleDb
 * adapter from flags on a DBCLACT. Cells are read and written by row index with either a column
 * ordinal or a column name; on top of that sit sums, maxima, filtered and sorted copies, and
 * grouping of rows into a DbLOAD of tables. The table can also be rebuilt from another table,
 * exported as XML or as a JSON-like string, given formatted "_View" columns, and compared cell by
 * cell with another TableLoad. Most errors are caught and reported through DBCL logging or message
 * calls, and the caller gets false, null or 0.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Collections;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Text;
namespace Artemis
{
    public class TableLoad:DataTable
    {
        /// <summary>
        /// Row cap for database fills. A value of 0 loads all rows; any other value is passed to
        /// Fill as the maximum number of records, starting at the first.
        /// </summary>
        public int MaxDataL;
        /// <summary>
        /// Picks the adapter from dbc. If odbcmode is true it uses ODBC; otherwise it checks
        /// oraclemode, then sqlitemode, and falls back to OleDb over dbConRead. Each branch first
        /// reconnects through its own Re...Dbcon call and returns false if that fails. Fill adds to
        /// rows already in the table, so a caller that wants only the new result needs a fresh
        /// instance. Any exception is shown and returns false.
        /// </summary>
        public  bool Autoitem(string  sqldoc, string tablename,DBCLACT dbc, bool isloadpk)
        {                            
            try
            {
                 
                if (dbc.odbcmode == false )
                {
                    if (dbc.oraclemode)
                    {
                        if (dbc.ReOracleDbcon() == false)
                            return false;
                        else
                        {                          
                            OracleDataAdapter myAdapter = new OracleDataAdapter(sqldoc, dbc.dbcoOracle);                             
                            if (isloadpk == true)
                            {
                                // AddWithKey also loads the primary key from the source, so a
                                // later fill that returns the same keys updates those rows instead
                                // of adding duplicates.
                                myAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            }
                            myAdapter.SelectCommand.CommandTimeout = 50000000;
                            // For rows matched by key, PreserveChanges overwrites only the
                            // original version, so local edits to the current values remain.
                            myAdapter.FillLoadOption = LoadOption.PreserveChanges;
                            if (MaxDataL == 0) 
                            myAdapter.Fill(this);
                            else
                            myAdapter.Fill(0,MaxDataL,this);                   
                            this.TableName = tablename;
                        }
                    }
                    else if (dbc.sqlitemode)
                    {
                        if (dbc.ReSQLiteDbcon() == false)
                            return false;
                        else
                        {                           
                            System.Data.SQLite.SQLiteDataAdapter myAdapter = new System.Data.SQLite.SQLiteDataAdapter(sqldoc, dbc.dbcoSQLite);                            
                            if (isloadpk == true)
                            {
                                myAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            }
                            myAdapter.SelectCommand.CommandTimeout = 50000000;
                            myAdapter.FillLoadOption = LoadOption.PreserveChanges;
                            if (MaxDataL == 0)
                                myAdapter.Fill(this);
                            else
                                myAdapter.Fill(0, MaxDataL, this);
                            this.TableName = tablename;
                        }
                    }
                    else
                    {
                        if (dbc.ReOldDbDbcon() == false)
                            return false;
                        else
                        {                            
                            OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqldoc, dbc.dbConRead);                            
                            if (isloadpk == true)
                            {
                                myAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            }
                            myAdapter.SelectCommand.CommandTimeout = 50000000;
                            myAdapter.FillLoadOption = LoadOption.PreserveChanges;
                            if (MaxDataL == 0)
                                myAdapter.Fill(this);
                            else
                                myAdapter.Fill(0, MaxDataL, this);
                            this.TableName = tablename;
                        }
                           
                    }
                }
                else
                {
                    if (dbc.ReOdbcDbcon() == false)
                        return false;
                    else
                    {
                        // This branch sets neither a command timeout nor a load option, so the
                        // adapter's defaults apply.
                        OdbcDataAdapter myAdapter = new OdbcDataAdapter(sqldoc, dbc.dbco);
                        if (isloadpk == true)
                        {
                            myAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        }
                        if (MaxDataL == 0)
                            myAdapter.Fill(this);
                        else
                            myAdapter.Fill(0, MaxDataL, this);
                        this.TableName = tablename;
                    }
                }
                return true;                
            }
            catch (Exception ex)
            {               
                DBCL.FU_MsgShow(ex.Message);
                return false;
            }
        }
        public bool Autoitem(string sqldoc, string tablename, DBCLACT dbc)
        {
            return this.Autoitem(sqldoc, tablename, dbc, false);
        }
        public bool Autoitem(string sqldoc, string tablename)
        {
            return this.Autoitem(sqldoc, tablename, DBCL.MainDBCL);
        }
       
        public bool Autoitem(string tablename)
        {
            // The table name goes straight into the statement and also becomes TableName.
            string sqldoc = "select * from "+tablename;            
            return this.Autoitem(sqldoc,tablename,DBCL.MainDBCL);
        
        }
        public bool Autoitem(string tablename,DBCLACT dbc)
        {
            string sqldoc = "select * from " + tablename;
            return this.Autoitem(sqldoc, tablename, dbc);
        }
                
        /// <summary>
        /// Drops the old rows and rebuilds the schema as one string column per name in tablef, then leaves one empty row
        /// for the text loader to fill.
        /// </summary>
        public bool Autoitem(AutoLoad tablef, string tablename)
        {
            this.TableName = tablename;
            this.Rows.Clear();
            // Each pass removes the first column until none remain.
            while (Columns.Count > 0)
            {
                Columns.RemoveAt(0);
            }
            this.AcceptChanges();
            for (int i = 0; i <= tablef.Count - 1; i++)
            {
                this.Columns.Add(new DataColumn(DBCL.Fu_All2String(tablef[i])));
            }                        
            this.Add();
            return true;
        }

        /// <summary>
        /// Appends one row. A failure is recorded in DBCL.ErrorList rather than in the log used
        /// elsewhere.
        /// </summary>
        public bool Add()
        {  
        
                try
                {
                    // New row fields keep their column defaults.
                    System.Data.DataRow myrow=this.NewRow();
                    this.Rows.Add(myrow);
                    return true;
                }
                catch (Exception ex)
                {                   
                    DBCL.ErrorList.Add(ex.Message);
                    return false;
                }
        }
       
        /// <summary>
        /// Reads the whole file with Encoding.Default and loads every line. An empty file makes the
        /// range end at -1, so the loader returns false after rebuilding the schema.
        /// </summary>
        public bool Autoitem(string filename, AutoLoad tableformat,string tablename,string Vch)
        {
            AutoLoad Csvdata = new AutoLoad();
            Csvdata.FileAutoitem(filename,System.Text.Encoding.Default);
            return this.Autoitem(Csvdata, tableformat, tablename, 0, Csvdata.Count-1, Vch);
        }
        public  bool Autoitem(string filename,Encoding endcodex,AutoLoad tableformat, string tablename, int startindex, int endindex, string Vch)
        {
            AutoLoad Csvdata = new AutoLoad();
            Csvdata.FileAutoitem(filename,endcodex);
            return this.Autoitem(Csvdata, tableformat, tablename, startindex, endindex, Vch);
        }
        /// <summary>
        /// Rebuilds the schema from tableformat, then fills one row per line from startindex to
        /// endindex. Each line is split by DBCL.Fu_Stra with Vch, and the pieces go into the
        /// columns from the left.
        /// </summary>
        public  bool Autoitem(AutoLoad Csvdata, AutoLoad tableformat, string tablename, int startindex, int endindex, string Vch)
        {
            try
            {
                int maxcount = tableformat.Count; // Get the headfield count.
                if (this.Autoitem(tableformat, tablename) == false) //Auto item the data table.
                    return false;
                if (startindex > Csvdata.Count - 1)
                    return false;
                if (endindex == 0)
                {
                    endindex = Csvdata.Count - 1;
                }
                for (int index = startindex; index <= endindex; index++)
                {
                    int i;
                    // Every line is written into the last row: the one opened by the schema
                    // rebuild or by the previous pass.
                    int lastindex = this.Rows.Count - 1;
                    // When there are no pieces, the whole line goes into the first column.
                    if (DBCL.Fu_Stra(DBCL.Fu_All2String(Csvdata[index]), Vch).Length == 0)
                    {
                        this.Rows[lastindex][0] = DBCL.Fu_All2String(Csvdata[index]);
                    }
                    else
                    {
                        // limite is the last column to fill: the number of pieces minus one when
                        // there are fewer pieces than columns, otherwise the number of columns
                        // minus one. With 3 columns, a line giving 2 pieces fills columns 0 and 1
                        // and leaves column 2 unset. A line giving 4 pieces fills columns 0 to 2
                        // and drops the fourth piece.
                        int limite;
                        if (DBCL.Fu_Stra(DBCL.Fu_All2String(Csvdata[index]), Vch).Length == maxcount)
                        {
                            limite = maxcount - 1;
                        }
                        else if (DBCL.Fu_Stra(DBCL.Fu_All2String(Csvdata[index]), Vch).Length < maxcount)
                        {
                            limite = DBCL.Fu_Stra(DBCL.Fu_All2String(Csvdata[index]), Vch).Length - 1;
                        }
                        else
                        {
                            limite = maxcount - 1;
                        }

                        for (i = 0; i <= limite; i++)
                        {
                            this.Rows[lastindex][i] = DBCL.Fu_Stra(DBCL.Fu_All2String(Csvdata[index]), Vch)[i];
                        }
                    }
                    // A new row is opened after every line of the range but its last, so the
                    // table ends without a blank trailing row.
                    if (index != endindex)
                    {
                        this.Add();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {                
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }
        #region TableFind
        /// <summary>
        /// Clone copies only the columns and constraints. ImportRow then copies the rows that
        /// Select returns, in sort order, so the result does not share rows with this table. Filter
        /// or sort syntax errors are logged and shown, and the method returns null.
        /// </summary>
        public TableLoad Set_DataFind(string Selectcommand, string OrderBycommand)
        {
            try
            {
               
                TableLoad ts = (TableLoad)this.Clone();
                DataRow[] myrdary = this.Select(Selectcommand, OrderBycommand); //直接使用的指令
                for (int i = 0; i <= myrdary.Length - 1; i++)
                {
                    ts.ImportRow(myrdary[i]); //這個指令是匯入資料列
                }
                return ts;
            }
            catch (Exception exm)
            {
                
                DBCL.LogErrAdd(exm.Message);
                DBCL.FU_MsgShow(exm.Message);
                return null;
            }

        }
        //排序
        public TableLoad OrderBy(string OrderBycommand)
        {
            // An empty filter selects every row.
            return this.Set_DataFind("", OrderBycommand);
        }

        public TableLoad Set_DataFind(string Selectcommand)
        {
            return this.Set_DataFind(Selectcommand, "");
        }

        /// <summary>
        /// Splits Selectcommand on commas into column names, sorts by those columns, and builds one
        /// table for each distinct combination of their values. For columns "A,B" and a row with
        /// A=1 and B=x, the key is "1,x". The filter then matches both columns, and the table
        /// holding those rows is named "1,x".
        /// </summary>
        public DbLOAD Set_DataFindToDbLoad(string Selectcommand)
        {
            AutoLoad FiledList = new AutoLoad();            
            string[] gr=DBCL.Fu_Stra(Selectcommand, ",");
            TableLoad seltb = this.OrderBy(Selectcommand);
            DbLOAD dbls = new DbLOAD();
            for (int i = 0; i <= seltb.Get_Count() - 1; i++)
            {
                string tbname = "";
                for (int j = 0; j <= gr.Length - 1; j++)
                {
                    tbname = tbname + DBCL.Fu_All2String(seltb.Get_Value(i, gr[j]));
                    if (j != gr.Length - 1)
                    {
                        tbname = tbname + ",";
                    }
                }
                // FiledList remembers the keys already handled, so only the first row of each
                // combination builds a table.
                if (FiledList.IndexOf(tbname) == -1)
                {
                    string filter = "";
                    for (int j = 0; j <= gr.Length - 1; j++)
                    {
                        // Single quotes in values are doubled so the filter literal stays intact.
                        filter = filter + DBCL.Fu_ToSqlString(gr[j]) + "='" + DBCL.Fu_All2String(seltb.Get_Value(i, gr[j])).Replace("'", "''") + "'";
                        if (j != gr.Length - 1)
                        {
                            filter = filter + " And ";
                        }
                    }
                    // A key that comes out empty is skipped, so no table gets an empty name.
                    if (tbname != "")
                    {
                        TableLoad New1 = seltb.Set_DataFind(filter);
                        New1.TableName = tbname;
                        FiledList.Add(tbname);
                        dbls.Tables.Add(New1);
                    }
                }
            }
            return dbls;
        }


        #endregion
        #region tableasy
        /// <summary>
        /// A numeric item, as judged by DBCL.Fu_IsM, selects the column by ordinal; anything else
        /// selects it by name. String cells come back through DBCL.Fu_All2String. A null cell gives
        /// 0 or "" depending on DBCL.Fu_Cstype. A bad row index or an unknown column gives null.
        /// </summary>
        public  Object Get_Value(int Rowndex, Object item)
        {
            try
            {
                object SD;
                if (DBCL.Fu_IsM(item))
                {
                    SD = this.Rows[Rowndex][Convert.ToInt32(item)];
                }
                else
                {
                    SD = this.Rows[Rowndex][DBCL.Fu_All2String(item)];
                }
                if (SD != null)
                {
                    if (DBCL.Fu_Cstype(SD) == "String")
                    {
                        return DBCL.Fu_All2String(SD);
                    }
                    else
                    {
                        return SD;
                    }
                }
                else
                {
                    if (DBCL.Fu_Cstype(SD) == "Number")
                    {
                        return 0;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Reads from row 0.
        /// </summary>
        public object Get_Value(string itemname)
        {
            return this.Get_Value(0,itemname);
        }
        /// <summary>
        /// Returns Rows.Count, or -1 if reading it throws.
        /// </summary>
        public int Get_Count()
        {
            try
            {
                if (this.Rows.Count < 1)
                    return 0;
                else
                    return this.Rows.Count;
            }
            catch
            {
                return -1;
            }
        }
        public double  Find_Sum(Object item)
        {
            double  returnD=0;
            try
            {
                for (int i = 0; i <= this.Get_Count()- 1; i++)
                {
                    returnD = returnD + Convert.ToDouble(this.Get_Value(i, item));
                }
                return returnD;
            }
            catch (Exception ex)
            {               
                DBCL.LogErrAdd(ex.Message);
                return 0;
            }
        }
        /// <summary>
        /// The first row's value starts the search, so a table of only negative values returns its
        /// maximum; a table without rows returns 0.
        /// </summary>
        public double Find_Max(Object item)
        {
            double returnD = 0;
            try
            {
                for (int i = 0; i <= this.Get_Count() - 1; i++)
                {
                    if (i == 0 || returnD < Convert.ToDouble(this.Get_Value(i, item)))
                    {
                        returnD = Convert.ToDouble(this.Get_Value(i, item));
                    }
                }
                return returnD;
            }
            catch (Exception ex)
            {                
                DBCL.LogErrAdd(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Writes by ordinal or by name, following the same rule as Get_Value. A missing row or
        /// column, or a value the column type rejects, returns false.
        /// </summary>
        public bool Set_Value(int Rowndex, Object item, Object Value)
        {
            try
            {
                if (DBCL.Fu_IsM(item))
                {
                    this.Rows[Rowndex][Convert.ToInt32(item)] = Value;
                }
                else
                {
                    this.Rows[Rowndex][DBCL.Fu_All2String(item)] = Value;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool Set_Value(Object item, Object Value)
        {
            return this.Set_Value(0, item, Value);
        }

        #endregion
        #region tablechang
        /// <summary>
        /// Lists the captions of table's columns that also name a column here, matched by name
        /// through DataColumnCollection.IndexOf.
        /// </summary>
        private AutoLoad LoadField(TableLoad table)
        {
            AutoLoad AlistF = new AutoLoad();
            for (int i = 0; i <= table.Columns.Count - 1; i++)
            {
                if (this.Columns.IndexOf(table.Columns[i].Caption) != -1)
                {
                    AlistF.Add(table.Columns[i].Caption);
                }
            }
            return AlistF;
        }
        /// <summary>
        /// Copies the rows of table into this table's existing schema, using only the columns both
        /// tables share. Rows are cleared before the shared-column check, so a source with no
        /// common columns leaves this table empty and returns false.
        /// </summary>
        public bool M_SetOtherTabLoad(TableLoad table)
        {
            AutoLoad FildName = LoadField(table);
            this.Rows.Clear();
            this.AcceptChanges();
            if (FildName.Count < 1)
                return false;
            try
            {
                for (int i = 0; i <= table.Rows.Count - 1; i++)
                {
                    // Because the rows were cleared first, the row just added has index i, and
                    // Set_Value can address it with the source index.
                    this.Add();
                    for (int j = 0; j <= FildName.Count - 1; j++)
                    {
                        this.Set_Value(i, FildName[j].ToString(), table.Get_Value(i, FildName[j].ToString()));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                DBCL.LogErrAdd(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Replaces the schema with table's column captions and data types, then copies every cell
        /// row by row.
        /// </summary>
        public bool M_SetTabLoad(DataTable table)
        {
            this.Rows.Clear();
            this.Columns.Clear();
            this.AcceptChanges();
            for (int i = 0; i <= table.Columns.Count - 1; i++)
            {
                this.Columns.Add(table.Columns[i].Caption, table.Columns[i].DataType);
            }
            for (int i = 0; i <= table.Rows.Count - 1; i++)
            {
                this.Add();
                for (int j = 0; j <= table.Columns.Count - 1; j++)
                {
                    this.Set_Value(i, table.Columns[j].ToString(), table.Rows[i][j]);
                }
            }
            return true;
        }
        #endregion
        #region XmlFile
        //========================================[匯入表單XMLFILE]
        public bool ReadXmlFile(string filename)
        {
            try
            {
                // Loads the file into a DbLOAD and copies only its first table into this one. Any
                // error, including a file that yields no table, returns false.
                DbLOAD dbls = new DbLOAD();
                dbls.ReadXml(filename);
                this.M_SetTabLoad(dbls.Tables[0]);                
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
        #region Josn
        /// <summary>
        /// The first property name read while the table has no rows becomes TableName and opens the
        /// first row. Each later property name becomes a column if it is new. If the current row
        /// already holds a value for that column, a new row is opened. The next token is then read
        /// as a string into that cell. Input {"T":[{"a":"1"},{"a":"2"}]} gives table T with two
        /// rows in column a.
        /// </summary>
        public bool ReadJosnStr(string josnstr)
        {
            TextReader tr = new StringReader(josnstr);
            Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(tr);
            try
            {                
              while (reader.Read())
              {
                  if (reader.Value != null)
                  {
                      
                      if (reader.TokenType.ToString().Equals("PropertyName")&&Get_Count()==0)
                      {  //設定第一次為表格名稱
                          this.TableName = reader.Value.ToString();
                          System.Data.DataRow myrow = this.NewRow();
                          this.Rows.Add(myrow);
                      }
                      else if (reader.TokenType.ToString().Equals("PropertyName"))
                      {
                          
                          //設定欄位名

                          if (this.Columns.IndexOf(reader.Value.ToString()) == -1)
                          {
                              this.Columns.Add(reader.Value.ToString());
                          }
                          //判斷是否已有值，如有則換列                          
                          if (!this.Rows[this.Get_Count() - 1][reader.Value.ToString()].ToString().Equals(String.Empty))
                          {
                              System.Data.DataRow myrow = this.NewRow();
                              this.Rows.Add(myrow);
                          }
                          //設值
                          this.Set_Value(this.Get_Count() - 1, reader.Value.ToString(), reader.ReadAsString());                         
                      }                     
                  }
              }
              // Close is reached only on success. An exception shows its message and returns
              // false.
              reader.Close();
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);                                                        
                return false;
            }
            return true;
        }
        #endregion

        #region xmlStr
        /// <summary>
        /// Works like ReadXmlFile but parses a string; the first table of the parsed data replaces
        /// this table's schema and rows.
        /// </summary>
        public bool Set_XmlStr(string StrXml)
        {
            StringReader stream=null;
            XmlTextReader reader=null; ;
            try
            {
                DbLOAD dbls = new DbLOAD();
                stream = new StringReader(StrXml);
                reader = new XmlTextReader(stream);
                // With no resolver, DTDs and other external resources referenced by the XML are
                // not fetched.
                reader.XmlResolver = null;
                dbls.ReadXml(reader);
                this.M_SetTabLoad(dbls.Tables[0]);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds a &lt;TableLoad&gt; root with one element per row. Each element is named after
        /// TableName, or "Row" when the name is empty, and holds each cell as an attribute named by
        /// its column caption. A caption that is not a valid XML name makes SetAttribute throw, and
        /// this method does not catch it.
        /// </summary>
        public string Get_StrXml()
        {            
            XmlDocument xmldoc =new XmlDocument();
            XmlElement root = xmldoc.CreateElement("TableLoad");
            string xmltablename = this.TableName;
            if (xmltablename == "")
            {
                xmltablename = "Row";
            }
            xmldoc.AppendChild(root);
            for (int index = 0; index <= Rows.Count - 1; index++)
            {
                XmlElement xmlrowdoc = xmldoc.CreateElement(xmltablename);
                for (int ColumnsIndex = 0; ColumnsIndex <= Columns.Count - 1; ColumnsIndex++)
                {
                    xmlrowdoc.SetAttribute(Columns[ColumnsIndex].Caption,DBCL.Fu_All2String( Rows[index][ColumnsIndex]));
                }
                root.AppendChild(xmlrowdoc);        
            }

            return xmldoc.InnerXml;
        }
        #endregion


        //---------------------輸出JosnStty
        public string Get_StrJson()
        {
            // Builds JSON-like text with unquoted table and column names and values in single
            // quotes, for example {T:[\n{ a: '1',b: 'x' }\n]}\n.
            string josn = "{" + TableName + ":[\n";
            for (int rowindex = 0; rowindex < Rows.Count; rowindex++)
            {
                josn = josn + "{ ";// Rows count
                for (int columeindex = 0; columeindex < Columns.Count; columeindex++)
                {
                    // Get_Value returns null only when reading the cell throws, and in that case
                    // the column is left out of the row.
                    if (Get_Value(rowindex, columeindex) != null)
                    {                        

                        string endline = ",";
                        if(columeindex==Columns.Count - 1)
                            endline="";
                        josn = josn + Columns[columeindex].Caption + ": '" +DBCL.Fu_All2String(Rows[rowindex][columeindex]) + "'" + endline;
                    }
                }
                // Every row except the last ends with a comma.
                if (rowindex != Rows.Count - 1)
                {
                    josn = josn + " },\n";
                }
                else
                {
                    josn = josn + " }\n";
                }
            }
            josn = josn + "]}\n";
            return josn;
        }



        #region 加強功能

        /// <summary>
        /// Adds a text column named fieldname + "_View". For each row, a non-empty value is
        /// converted to DateTime and formatted with format; an empty one gives "". Calling this
        /// twice for the same field throws, because the _View column already exists. A value that
        /// is not a date throws out of the method.
        /// </summary>
        public void AddDateSetFormat(string fieldname,string format)
        {            
            string fieldview=fieldname+"_View";
            Columns.Add(fieldview);
            for (int i = 0; i <= Rows.Count - 1; i++)
            {
                 if(DBCL.Fu_All2String(Rows[i][fieldname])!="")
                   Rows[i][fieldview]=Convert.ToDateTime(Rows[i][fieldname]).ToString(format);
                 else                   
                   Rows[i][fieldview]="";
            }
        }
        /// <summary>
        /// Works like AddDateSetFormat but converts with Convert.ToDecimal before formatting.
        /// </summary>
        public void AddNumberSetFormat(string fieldname, string format)
        {
            string fieldview = fieldname + "_View";
            Columns.Add(fieldview);
            
            for (int i = 0; i <= Rows.Count - 1; i++)
            {
                if (DBCL.Fu_All2String(Rows[i][fieldname]) != "")
                    Rows[i][fieldview] =Convert.ToDecimal( Rows[i][fieldname]).ToString(format);
                else
                    Rows[i][fieldview] = "";
            }
        }
        /// <summary>
        /// Value lists code:label pairs joined by commas, such as "1:Open,2:Closed". Each row whose
        /// dFieldname text matches a code gets that label in dFieldname_View; other rows get no
        /// value there. A repeated code, or a pair without ":", throws inside the parse. That error
        /// is logged, and the _View column stays added but with no labels.
        /// </summary>
        public void AddTableViewFun(string dFieldname,string Value)
        {
            //寫入HASTABLE
            Hashtable ht = new Hashtable();
            string fieldview = dFieldname + "_View";
            Columns.Add(fieldview);
            char setptchr,setptz;
            string oneset;
            int slength, indexz;
            try
            {
                setptchr = Convert.ToChar(",");
                setptz = Convert.ToChar(":");                
                slength=Value.Split(setptchr).Length;               
                for (indexz = 0; indexz <= slength - 1; indexz++)
                {
                    oneset = Value.Split(setptchr)[indexz];
                    // Only the parts before and after the first colon are kept, so "1:a:b" maps
                    // "1" to "a".
                    ht.Add(oneset.Split(setptz)[0],oneset.Split(setptz)[1]);//設定到HASTABLE值    
                }               
            }
            catch (Exception ex) { DBCL.LogErrAdd(ex.Message); return; }
            for (int i = 0; i <= Rows.Count - 1; i++)
            {
                // Hashtable keys are strings, so each value is looked up by its text; a numeric
                // value 1 gets the label of "1".
                if (ht.Contains(Convert.ToString(Rows[i][dFieldname])))
                {
                    Rows[i][fieldview] = ht[Convert.ToString(Rows[i][dFieldname])];
                }                              
            }      
                     
        }
        #endregion
        #region 檢查TableLoad 異常
        /// <summary>
        /// Returns "OK", or the code of the first difference found. The codes are "701" for table
        /// names, "702" for column counts, "703" for column names by position, "704" when this
        /// table has more rows, "705" when it has fewer, "706" for a cell whose text differs, and
        /// "708" for an exception.
        /// </summary>
        public string DataCompare(TableLoad OtherTableload)
        {
            try
            {                
                if (this.TableName != OtherTableload.TableName)
                    return "701";                
                if (this.Columns.Count != OtherTableload.Columns.Count)
                    return "702";
                for (int i = 0; i <= Columns.Count - 1; i++)
                {
                    if (this.Columns[i].ToString() != OtherTableload.Columns[i].ToString())
                    {
                        return "703";
                    }
                }
                if (this.Rows.Count > OtherTableload.Rows.Count)
                    return "704";
                if (this.Rows.Count < OtherTableload.Rows.Count)
                    return "705";
                // Reached only when both tables have equal names, columns and row counts. Cells
                // are compared as text, so 1 and "1" count as equal.
                for (int Rowi = 0; Rowi <= Rows.Count - 1; Rowi++)
                {
                    for (int Coli = 0; Coli <= Columns.Count - 1; Coli++)
                    {
                        //每個欄位比較
                        if (DBCL.Fu_All2String(this.Rows[Rowi][Coli]) != DBCL.Fu_All2String(OtherTableload.Rows[Rowi][Coli]))
                        {
                            return "706";
                        }
                    }
                }
                return "OK";
            }
            catch (Exception ex)
            {            
                DBCL.LogErrAdd(ex.Message);
                DBCL.FU_MsgShow(ex.Message);
                return "708";
            }            
        }

        #endregion
    }
}
