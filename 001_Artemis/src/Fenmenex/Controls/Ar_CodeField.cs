/*
 * A text box for codes. When it loses focus, its text is passed through DBCL.FU_CodeL (AddZeroLeft
 * true) or FU_CodeR with MaxLength, a result made only of zeros is cleared, and CodeChange is
 * raised if the text differs from the last text it was raised for.
 */
namespace Fenmenex.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    public class Ar_CodeField : Ar_TextBox
    {
        public Ar_CodeField()
        {
            this.Initialization();
        }

        private void Initialization()
        {
            // Limits input to the pattern Ar_TextBox builds for "9Aa". The length of 18 feeds both
            // the FU_Code functions and Ar_TextBox's length check.
            this.RegType = "9Aa";
            this.MaxLength = 18;

            this.LostFocus += new RoutedEventHandler(VELVERIO_CodeField_Validating);

            // Subscribing this empty handler keeps CodeChange non-null, so OnCodeChange can invoke
            // it without a null check.
            this.CodeChange += new EventHandler(OnCodeChange);
        }

        bool IsCodeLeft = true;
        [DisplayName("左补零（AddZeroLeft）"),Description("选择是否从左边补零")]
        /// <summary>
        /// 左补零
        /// </summary>
        public bool AddZeroLeft
        {
            get { return IsCodeLeft; }
            set { IsCodeLeft = value; }
        }

        private void VELVERIO_CodeField_Validating(object sender, RoutedEventArgs e)
        {
            string newText = "";
            if (IsCodeLeft)
            {
                newText = Artemis.DBCL.FU_CodeL(this.Text, this.MaxLength);
            }
            else
            {
                newText = Artemis.DBCL.FU_CodeR(this.Text, this.MaxLength);
            }
            this.Text = newText;
            // A text made only of zeros, such as "000000000000000000", is cleared.
            if (newText.Replace("0", "") != "")
            { this.Text = newText; }
            else
            { this.Text = ""; }

            OnCodeChange();
        }
        #region "代码变化"
        /// <summary>
        /// Holds the last text CodeChange was raised for; this is separate from Ar_TextBox's
        /// private OldText.
        /// </summary>
        string OldText = "";
        public event EventHandler CodeChange;
        public virtual bool OnCodeChange()
        {
            //判断是否为新资料
            if (OldText != this.Text)
            {
                OldText = this.Text;
                this.CodeChange(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        private void OnCodeChange(Object sender, EventArgs e)
        {
        }
        #endregion

    }

}
