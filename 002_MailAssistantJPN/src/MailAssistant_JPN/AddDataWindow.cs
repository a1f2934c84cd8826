/*
 * A picker dialog whose mode field selects the table shown: 0 ToName, 1 Greetings, 2 Lastword, and
 * 3 J2C in the search box only. Load binds the whole table, and each text change rebinds the list
 * to the rows matching the typed text. For modes 1 and 2, a text change also appends matching
 * values taken from saved Mail rows. Each handler opens the SQLite database named by
 * ststicdata.dbname, binds, then closes it; if the connection fails the list keeps its previous
 * contents. A button press or double-click copies the shown text of the selected item to RetStr
 * and ends the dialog with OK.
 */
using System;
using System.Windows.Forms;

using Artemis;

namespace MailAssistant_JPN
{
    public partial class AddDataWindow : Form
    {
        /// <summary>
        /// Must be set by the caller before the form loads. Values outside 0 to 3 bind nothing, and
        /// 3 binds nothing until text is typed.
        /// </summary>
        public int mode;
        /// <summary>
        /// The DisplayMember text of the selected row, e.g. its sGreetings value in mode 1.
        /// </summary>
        public string RetStr = "";


        public AddDataWindow()
        {
            InitializeComponent();
        }




        #region アプリの挙動_初期値

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void AddDataWindow_Load(object sender, EventArgs e)
        {
            DBCLACT D = new DBCLACT();

            if (D.SqliteDbcon(ststicdata.dbname))
            {

                if (mode == 0)
                {
                    ToName_Class T = new ToName_Class();
                    T.M_DataSelect(D);
                    // DisplayMember names the column whose value each list line shows, and that
                    // value is what RetStr later receives.
                    listBox1.DataSource = T.M_GetTableload();
                    listBox1.DisplayMember = "sToName";
                }

                if (mode == 1)
                {
                    Greetings_Class T = new Greetings_Class();
                    T.M_DataSelect(D);
                    TableLoad T1 = T.M_GetTableload();

                    listBox1.DataSource = T1;
                    listBox1.DisplayMember = "sGreetings";
                }

                if (mode == 2)
                {
                    Lastword_Class T = new Lastword_Class();
                    T.M_DataSelect(D);
                    listBox1.DataSource = T.M_GetTableload();
                    listBox1.DisplayMember = "sLastword";
                }

                D.SQLiteClose();
            }
        }


        #endregion

        #region アプリの挙動

        private void button1_Click(object sender, EventArgs e)
        {
           RetStr = listBox1.Text;    
           DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            DBCLACT D = new DBCLACT();
            string[] str = new string[] { textBox1.Text };

       
            
            
            if (D.SqliteDbcon(ststicdata.dbname))
            {
                if (mode == 0)
                {
                    ToName_Class T = new ToName_Class();
                    T.M_DataSelectObscure(str, D);
                    listBox1.DataSource = T.M_GetTableload();
                    listBox1.DisplayMember = "sToName";
                }

                if (mode == 1)
                {
                    Greetings_Class T = new Greetings_Class();
                    T.M_DataSelectObscure(str, D);
                    TableLoad T1 = T.M_GetTableload();

                    
                    // An empty search box skips the Mail merge, so only the Greetings results are
                    // shown.
                    if(str[0] !="")
                    {
                        Mail_Class Mt = new Mail_Class();
                        // The typed text is wrapped in % on both sides, so typing "ab" sets the
                        // filter "%ab%".
                        Mt.sGreetings = "%" + str[0] + "%";
                        Mt.M_DataSelect(D);
                        TableLoad Mt1 = Mt.M_GetTableload();

                        for (int i = 0; i <= Mt1.Get_Count() - 1; i++)
                        {
                           
                                // Each Mail row adds one new row at the end of T1, at index
                                // Get_Count() - 1, carrying only its sGreetings value. Nothing
                                // removes repeats, so the same text shows twice if it exists in
                                // both tables.
                                T1.Add();
                                T1.Set_Value(T1.Get_Count() - 1, "sGreetings", Mt1.Get_Value(i, "sGreetings"));
                           
                        }
                        
                    }

                    listBox1.DataSource = T1;
                    listBox1.DisplayMember = "sGreetings";
                }

                if (mode == 2)
                {
                    Lastword_Class T = new Lastword_Class();
                    T.M_DataSelectObscure(str, D);
                    TableLoad T1 = T.M_GetTableload();

                    if (str[0] != "")
                    {   
                        Mail_Class Mt = new Mail_Class();
                        Mt.sLastword = "%" + str[0] + "%";
                        Mt.M_DataSelect(D);
                        TableLoad Mt1 = Mt.M_GetTableload();

                        

                        for (int i = 0; i <= Mt1.Get_Count() - 1; i++)
                        {
                            
                            // Same merge as mode 1, copying only the sLastword value from each
                            // matching Mail row.
                            T1.Add();
                            T1.Set_Value(T1.Get_Count() - 1, "sLastword", Mt1.Get_Value(i, "sLastword"));
                            
                        }
                    }


                    listBox1.DataSource = T1;
                    listBox1.DisplayMember = "sLastword";
                }

                if (mode == 3)
                {
                    // Mode 3 searches only when text is present. Clearing the box leaves the last
                    // J2C results bound.
                    if(str[0] != "")
                    {
                        J2C_Class T = new J2C_Class();
                        T.M_DataSelectObscure(str, D);
                        listBox1.DataSource = T.M_GetTableload();
                        listBox1.DisplayMember = "JPNW";
                    }
                    
                }



                D.SQLiteClose();

            }
        }



        #endregion

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click returns the same value as the button: listBox1.Text of the current
            // selection.
            RetStr = listBox1.Text;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

       
    }

}
