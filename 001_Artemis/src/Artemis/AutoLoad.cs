/*
 * An ArrayList of loose values, usually text lines. It is filled from text files, from one column
 * of a database query or a linked TableLoad, from object arrays, or from TableLoad rows joined
 * into delimited strings. Stored items are read back by index, searched by substring on their
 * string form, merged pairwise with another list, exported as arrays in either order, or written
 * to a text file one item per line. Most loaders append to what is already held; only
 * LoadMainTable clears first. LoadMainTable works only after SetMainTable has stored the table it
 * reads from.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
namespace Artemis
{
    public class AutoLoad : ArrayList
    {
        /// <summary>
        /// Table that LoadMainTable reads from; only SetMainTable sets it.
        /// </summary>
        private TableLoad MainTableload;
        /// <summary>
        /// Stays false until SetMainTable runs, and while false LoadMainTable refuses to load.
        /// </summary>
        private bool IsLinkTable;
        //--------以下TableLoad語言
        public string Get_ValueToString(int index)
        {
            return DBCL.Fu_All2String(this.Get_Value(index));
        }
        /// <summary>
        /// Past the end it returns null instead of throwing. A negative index still goes to the
        /// ArrayList indexer, which throws.
        /// </summary>
        public object Get_Value(int index)
        {
            if (index > Count - 1)
            {
                return null;
            }
            else
            {
                return this[index];
            }
        }


        /// <summary>
        /// Returns the first index whose item, turned into text by DBCL.Fu_All2String, contains the
        /// text of Value. It returns -1 when nothing matches or when a conversion throws.
        /// </summary>
        public int IndexOfBySub(object Value)
        {
            try
            {
                for (int i = 0; i <= Count - 1; i++)
                {
                    if (DBCL.Fu_All2String(this[i]).IndexOf(DBCL.Fu_All2String(Value)) != -1)
                    {
                        return i;
                    }
                }
            }
            catch
            {
                return -1;
            }
            return -1;
        }
        /// <summary>
        /// Uses the same test as IndexOfBySub but scans from the last item backwards, so the
        /// highest matching index wins.
        /// </summary>
        public int LastIndexOfBySub(object Value)
        {
            try
            {
                for (int i = Count - 1; i >= 0; i--)
                {
                    if (DBCL.Fu_All2String(this[i]).IndexOf(DBCL.Fu_All2String(Value)) != -1)
                    {
                        return i;
                    }
                }
            }
            catch
            {
                return -1;
            }
            return -1;
        }
        /// <summary>
        /// Collects every matching index in ascending order. For items "ab", "c", "xab" and Value
        /// "ab" the result is {0, 2}. No match gives an empty array; an exception gives null.
        /// </summary>
        public int[] IndexOfBySubGroup(object Value)
        {
            // Sized for the case where every item matches; only the first Ign slots get filled.
            int[] Group = new int[Count];
            try
            {
                int i;
                int Ign = 0;
                for (i = 0; i <= Count - 1; i++)
                {
                    if (DBCL.Fu_All2String(this[i]).IndexOf(DBCL.Fu_All2String(Value)) != -1)
                    {
                        Group[Ign] = i;
                        Ign++;
                    }
                }
                // Copies the filled part into an array of exactly Ign entries, so callers can use
                // Length as the match count.
                int[] GTemp = new int[Ign];
                for (i = 0; i < Ign; i++)
                {
                    GTemp[i] = Group[i];
                }
                return GTemp;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Works in place on this list. Each item gets PlusMs and the item at the same index of
        /// OtherGroup appended, up to the shorter of the two counts. For ["a","b","c"], ["1","2"]
        /// and "-" the list becomes ["a-1","b-2","c"]. An exception, such as a null OtherGroup,
        /// returns false.
        /// </summary>
        public bool InOtherGroup(AutoLoad OtherGroup, string PlusMs)
        {
            try
            {
                int Maxcn;
                if (Count < OtherGroup.Count)
                    Maxcn = Count;
                else
                    Maxcn = OtherGroup.Count;
                for (int indexI = 0; indexI < Maxcn; indexI++)
                {
                    this[indexI] = DBCL.Fu_All2String(this[indexI]) + PlusMs + DBCL.Fu_All2String(OtherGroup[indexI]);
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

        public void FileAutoitem(string FileName)
        {
            FileAutoitem(FileName, System.Text.Encoding.Default);
        }
        public void FileAutoitem(string FileName, string encodename)
        {
            FileAutoitem(FileName, System.Text.Encoding.GetEncoding(encodename));
        }
        /// <summary>
        /// Appends each line of the file without its line terminator, after any items already held.
        /// Errors opening or reading the file are not caught here and reach the caller.
        /// </summary>
        public void FileAutoitem(string FileName, Encoding encode)
        {
            using (StreamReader reader = new StreamReader(FileName, encode))
            {
                string line = "";
                while (line != null)
                {
                    line = reader.ReadLine();
                    if (line != null)
                    {
                        this.Add(line);
                    }
                }
            }
        }


        public bool FileOut(string FileName, string encodename)
        {
            return FileOut(FileName, System.Text.Encoding.GetEncoding(encodename), false);
        }
        public bool FileOut(string FileName, Encoding encode)
        {
            return this.FileOut(FileName, encode, false);
        }
        public bool FileOut(string FileName)
        {
            return this.FileOut(FileName, System.Text.Encoding.Default, false);
        }
        public bool FileAppend(string FileName, string encodename)
        {
            return FileOut(FileName, System.Text.Encoding.GetEncoding(encodename), true);
        }
        public bool FileAppend(string FileName, Encoding encode)
        {
            return this.FileOut(FileName, encode, true);
        }

        /// <summary>
        /// Writes each item with StreamWriter.Write(object) followed by a line break. IsAppEnd true
        /// adds to an existing file; false overwrites it. Failures are shown and logged, then
        /// return false.
        /// </summary>
        public bool FileOut(string FileName, Encoding encode, bool IsAppEnd)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(FileName, IsAppEnd, encode))
                {
                    for (int j = 0; j <= Count - 1; j++)
                    {

                        writer.Write(this[j]);
                        writer.WriteLine();
                    }
                }
                return true;
            }
            catch (Exception exm)
            {
                DBCL.FU_MsgShow(exm.Message);
                DBCL.LogErrAdd(exm.Message);
                return false;
            }

        }
        /// <summary>
        /// Uses DBCL.MainDBCL as the connection.
        /// </summary>
        public bool Autoitem(string sql, string field)
        {
            return this.Autoitem(sql, field, DBCL.MainDBCL);
        }
        /// <summary>
        /// Runs sql into a temporary TableLoad named "table" and appends the value of field from
        /// each row. An empty result or a failed query returns false and adds nothing. Existing
        /// items are kept either way.
        /// </summary>
        public bool Autoitem(string sql, string field, DBCLACT dbc)
        {
            TableLoad result = new TableLoad();
            if (result.Autoitem(sql, "table", dbc) == true)
            {
                if (result.Get_Count() == 0)
                {
                    return false;
                }
                for (int m = 0; m <= result.Get_Count() - 1; m++)
                {
                    this.Add(result.Get_Value(m, field));
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Appends each element in order. A null array throws before anything is added, so the
        /// method returns false.
        /// </summary>
        public bool GroupAutoitem(Object[] objects)
        {
            try
            {
                for (int i = 0; i <= objects.Length - 1; i++)
                {
                    this.Add(objects[i]);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// With turn false, ArrayList.ToArray(typeof(string)) needs every item to already be a
        /// string, otherwise it throws. With turn true each item is converted with
        /// DBCL.Fu_All2String and the order is reversed, so ["a","b","c"] gives ["c","b","a"].
        /// </summary>
        public String[] GroupOutString(bool turn)
        {
            if (!turn)
                return (String[])this.ToArray(typeof(string));
            else
            {
                String[] Gend = new string[Count];
                int indexn = 0;
                for (int i = Count - 1; i >= 0; i--)
                {
                    Gend[indexn] = DBCL.Fu_All2String(this[i]);
                    indexn++;
                }
                return Gend;
            }
        }
        /// <summary>
        /// Follows GroupOutString. With turn false every item must be a boxed int. With turn true
        /// each item is converted through DBCL.Fu_Cint and the order is reversed.
        /// </summary>
        public int[] GroupOutint(bool turn)
        {
            if (!turn)
                return (int[])this.ToArray(typeof(int));
            else
            {
                int[] Gend = new int[Count];
                int indexn = 0;
                for (int i = Count - 1; i >= 0; i--)
                {
                    Gend[indexn] = (int)DBCL.Fu_Cint(this[i]);
                    indexn++;
                }
                return Gend;
            }
        }
        //-------------------Autoitem From Database
        public bool SetMainTable(TableLoad table)
        {
            try
            {
                // Keeps a reference to table, so later changes to that table are seen by
                // LoadMainTable.
                MainTableload = table;
                IsLinkTable = true;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces the contents with the field column of the linked table. With no table linked,
        /// or an empty one, it returns false and leaves the current items untouched.
        /// </summary>
        public bool LoadMainTable(string field)
        {
            if (IsLinkTable == false)
            {
                return false;
            }
            else
            {
                if (MainTableload.Get_Count() == 0)
                {
                    return false;
                }
                // Clearing happens only after both checks pass.
                this.Clear();
                for (int i = 0; i <= MainTableload.Get_Count() - 1; i++)
                {
                    this.Add(MainTableload.Get_Value(i, field));
                }
                return true;
            }
        }
        public bool LoadByTableLoad(TableLoad tables)
        {
            return LoadByTableLoad(tables, ",");
        }
        /// <summary>
        /// Turns each row into one string, with the cells joined by VAR. For example, cells "A, B "
        /// and 3 with "," give "A. B,3". An empty table returns false. Rows are appended after
        /// existing items.
        /// </summary>
        public bool LoadByTableLoad(TableLoad tables, string VAR)
        {
            try
            {
                if (tables.Rows.Count <= 0)
                    return false;
                string strline = "";
                for (int indexi = 0; indexi <= tables.Rows.Count - 1; indexi++)
                {
                    for (int col = 0; col <= tables.Columns.Count - 1; col++)
                    {
                        strline = strline + CheckCsvString(tables.Rows[indexi][col]);
                        if (col != tables.Columns.Count - 1)
                        {
                            strline = strline + VAR;
                        }
                    }
                    this.Add(strline);
                    strline = "";
                }
                return true;
            }
            catch (Exception ex)
            {

                DBCL.FU_MsgShow(ex.Message);
                DBCL.LogErrAdd(ex.Message);
                return false;
            }

        }
        /// <summary>
        /// A name missing from Dblaods.Tables gives null, which then fails inside LoadByTableLoad
        /// and returns false. A table that is not a TableLoad makes the cast throw here instead.
        /// </summary>
        public bool LoadByDblaod(DbLOAD Dblaods, string Tablename, string VAR)
        {
            return this.LoadByTableLoad((TableLoad)Dblaods.Tables[Tablename], VAR);
        }
        /// <summary>
        /// Replaces every comma with a period, whatever separator the caller joins with, then trims
        /// trailing spaces. A conversion that throws yields an empty string.
        /// </summary>
        private string CheckCsvString(object str)
        {
            string finalstr = "";
            try
            {
                char[] charsToTrim = { Convert.ToChar(" ") };
                finalstr = DBCL.Fu_All2String(str).Replace(",", ".").TrimEnd(charsToTrim);

            }
            catch
            {
                finalstr = "";
            }
            return finalstr;
        }
    }
}
