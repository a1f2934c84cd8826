/*
 * A WPF TextBox that vets each edit both before and after it lands. Typed text is checked in
 * PreviewTextInput and dropped if PreCheck fails; TextChanged then checks the whole text and puts
 * back OldText, the last text that passed, when it fails. PreCheck combines a length limit against
 * MaxVLength, counted in characters or in DBCL byte length when LengthByByte is set, with a
 * pattern built by FCI.CheckMode from RegType. Delete is routed through DeleteFromValue and Enter
 * is turned into Tab. Enabled and IsEnabled switch read-only state and background colour rather
 * than disabling the control.
 */
namespace Fenmenex.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Text.RegularExpressions;
    using Fenmenex.FC;
    using System.Windows.Media;

    public class Ar_TextBox : TextBox
    {
        #region "属性"
        private bool lengthByByte = false;
        private int m_MaxByteLength;
        private string m_Reg_Type = "";//["A-Z", "a-z", 9=“0-9”, +="+-", #="#$&%?!"];
        private Regex regType = new Regex(""); //正则表达式
        private string m_WarningMsg = "Error:!";
        #endregion

        #region "变量"
        FC.Function_Class FCI = new Function_Class();//函数专用类

        //消息类
        FC.MSG_Class MSGI = FC.MSG_Class.GetInstance();

        //老数据
        string OldText = "";
        #endregion

        #region "固定属性"
        /// <summary>
        /// Backing field for Value. This class reads it but never assigns it, so only subclasses
        /// change it.
        /// </summary>
        protected string value    = "";
        #endregion

    public Ar_TextBox()
        {

            InitializeComponent();
            Initialize();
        }

        public void ShowName()
        {
            this.Text = this.Name;
        }
        private void Initialize()
        {
        
        }

        /// <summary>
        /// For a typed character the handlers run in this order: PreviewKeyDown, then
        /// PreviewTextInput, then TextChanged once the text has changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.PreviewTextInput += new TextCompositionEventHandler(this.VELVERIO_TextBox_KeyPress);
            this.PreviewKeyDown += new KeyEventHandler(this.VELVERIO_TextBox_KeyDown);
            this.TextChanged += new TextChangedEventHandler(Ar_TextBox_TextChanged);
        }

        #region "公共属性"
        /// <summary>
        ///长度以字节计数
        /// </summary>
        [DisplayName("使用字节长度"),Description("获取或设置以字节为单位限制用户可在文本框控件中键入或粘贴的最大字节数。")]
        public virtual bool LengthByByte
        {
            get{return lengthByByte;}
            set{lengthByByte = value;}
        }

        /// <summary>
        /// 正则表达式
        /// </summary>
        [DisplayName("字符类型"), Description("获取或设置允许用户输入的字符类型A=“A-Z”,a=“a-z”,9=“0-9”,+=“+-”,#=“#$&%?!”，“”为任意输入")]
        public virtual string RegType
        {
            get { return m_Reg_Type; }
            // Rebuilds regType each time RegType is set, so the pattern follows the latest value.
            set { m_Reg_Type = value; regType = new Regex(FCI.CheckMode(m_Reg_Type)); }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        [DisplayName("字符类型提示信息"), Description("输入字符不在允许输入字符范围内时提示的信息")]
        public virtual string WarningMsg
        {
            get { return m_WarningMsg; }
            set { m_WarningMsg = value; }
        }
        /// <summary>
        /// 控件的值，不包含格式信息
        /// </summary>
        [DisplayName("值"), Description("控件的值，不包含格式信息")]
        public virtual string Value
        {
            get{return value; }
            set{ }
        }

        /// <summary>
        /// 对区域进行格式化，值及显示值都会调用
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual string DoFormat(string value)
        {
            return value;
        }

        #endregion

        #region 设置最大字符
        /// <summary>
        /// maxVLength is the only store behind both MaxVLength and MaxLength, so setting either one
        /// sets both. Its starting value of int.MaxValue means no limit.
        /// </summary>
        private int maxVLength = int.MaxValue;
        public virtual  int  MaxVLength
        {
            set
            {
                this.maxVLength = value;
                if (this.MaxVLength > this.MaxLength)
                { MaxLength = MaxVLength; }
            }
            get
            {
                return this.maxVLength;
            }
        }

        /// <summary>
        /// Hides TextBox.MaxLength. Setting MaxLength through this type writes maxVLength, which
        /// PreCheck uses, while the base property keeps its own value.
        /// </summary>
        public new int MaxLength
        {
            set
            {
                this.maxVLength = value ;
                if (this.MaxVLength > this.MaxLength)
                { MaxLength = MaxVLength; }
            }
            get
            {
                return this.maxVLength ;
            }
        }
        #endregion

        #region "事件"

        private void VELVERIO_TextBox_KeyPress(object sender, TextCompositionEventArgs e)
        {
            // e.Text is the text about to be inserted, and marking the event handled drops it.
            // OldText is saved before the insertion happens.
            if (!PreCheck(e.Text))
            {
                e.Handled = true;
                return;
            }
            OldText = Text;
        }

        void Ar_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Checks the whole new text, which also covers pastes and assignments from code.
            // Restoring OldText raises TextChanged again, this time with text that passed before.
            if (!PreCheck(this.Text))
            {
                this.Text = OldText;
                return;
            }
            OldText = Text;
        }

        private void VELVERIO_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Delete)
            {
                // DeleteFromValue as written here returns true on every path, so Delete is handled
                // here and the TextBox's own delete does not run.
                if (DeleteFromValue(SelectionStart, SelectionLength))
                {
                    e.Handled = true;
                }
            }
            if (e.Key == Key.Return)
            {
                // Sends a synthetic Tab key-down through the input manager so that Enter moves
                // focus the way Tab does. Handling the original Enter keeps it from reaching the
                // box.
                KeyEventArgs tab = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab);
                tab.RoutedEvent = Keyboard.KeyDownEvent;
                InputManager.Current.ProcessInput(tab);
                e.Handled = true;

            }
        }
        #endregion

        #region "私有函数"

        /// <summary>
        /// 检查输入字符长度是否合法
        /// 中文长度为两个
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        protected virtual bool IsByteLengthFlow(string text)
        {
            // Returns true when the edit would exceed MaxVLength, computed as old length minus
            // selected length plus new length. With MaxVLength 5, old length 4, selection 1 and
            // new text 2, 4 - 1 + 2 = 5 is not above 5, so the edit passes; new text of 3 would
            // fail.
            int addlength = lengthByByte ? Artemis.DBCL.Fu_GetStringTureLength(text) : text.Length;
            int oldlength = lengthByByte ? Artemis.DBCL.Fu_GetStringTureLength(Value) : Value.Length;
            int copylength = GetLengthOFCopy(lengthByByte);
            return MaxVLength < oldlength - copylength + addlength;
        }
        /// <summary>
        /// 检查是否为正则表达式中的字符
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        protected virtual bool IsMatchCharType(string text)
        {
            // Returns true only when the pattern is non-empty and finds no match anywhere in text.
            // PreCheck therefore accepts text that contains nothing regType matches.
            if(regType.ToString()=="")
            {
                return false;
            }
            if (regType.IsMatch(text))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查是否合法的操作
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected virtual bool PreCheck(string str)
        {
            // Checks length first, then the pattern; the pattern is consulted only when RegType is
            // non-empty.
            if(IsByteLengthFlow(str))
            {
                return false;
            }
            if (m_Reg_Type != "")
            {
                if (!IsMatchCharType(str))
                {
                    return false;
                }
            }
            return true;
        }

        public virtual bool AddCharToValue(int SelectionStart, int SelectionLength, string str)
        {
            // The plain box keeps its content in Text (assigning Value does nothing), so the edit
            // is made there and the caret follows it.
            Text = Text.Substring(0, SelectionStart) + str + Text.Substring(SelectionLength + SelectionStart);
            // With Text "abcdef", start 2, length 3 and str "X", the result is "abXf" with the
            // caret after X, at 3.
            this.SelectionStart = SelectionStart + str.Length;
            this.SelectionLength = 0;
            return true;
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        /// <param name="SelectionStart"></param>
        /// <param name="SelectionLength"></param>
        /// <returns></returns>
        public virtual bool PasteToValue(int SelectionStart, int SelectionLength)
        {
            IDataObject iData = Clipboard.GetDataObject();
            String name = "";
            // Clipboard text that fails PreCheck is dropped, yet the method still reports true;
            // false means the clipboard held no text.
            if((iData.GetDataPresent(DataFormats.Text)))
            {
                name = (String)iData.GetData(DataFormats.Text);
                if (PreCheck(name))
                {
                    return AddCharToValue(SelectionStart, SelectionLength, name);
                }
                return true ;
            }
            return false ;
        }

        /// <summary>
        /// BackSpace
        /// </summary>
        /// <param name="SelectionStart"></param>
        /// <param name="SelectionLength"></param>
        /// <returns></returns>
        public virtual bool BackFromValue(int SelectionStart, int SelectionLength)
        {
            // With no selection, removes the character before the caret: a caret at 3 removes
            // index 2.
            if (SelectionLength > 0)
            {
                return AddCharToValue(SelectionStart, SelectionLength, "");
            }
            else
            {
                return AddCharToValue(SelectionStart - 1, 1, "");
            }
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="SelectionStart"></param>
        /// <param name="SelectionLength"></param>
        /// <returns></returns>
        public virtual bool DeleteFromValue(int SelectionStart, int SelectionLength)
        {
            if (SelectionLength > 0)
            {
                return AddCharToValue(SelectionStart, SelectionLength, "");
            }
            else
            {
                // At the end of the text there is nothing to delete; true is still returned, so
                // the key counts as handled.
                if (SelectionStart >= Text.Length)
                {
                    return true ;
                }
                return AddCharToValue(SelectionStart, 1, "");
            }
        }

        /// <summary>
        /// 剪贴的字符长度
        /// </summary>
        /// <param name="IsByByte"></param>
        /// <returns></returns>
        public virtual int GetLengthOFCopy(bool IsByByte)
        {
            // Measures the current selection, in characters or in DBCL byte length, as the part an
            // edit will replace.
            if (IsByByte == false)
            {
                return SelectedText.Length;
            }
            else
            {
                return Artemis.DBCL.Fu_GetStringTureLength(SelectedText);
            }
        }
        #endregion

        #region 以字节为单位限制长度流程
        /// <summary>
        /// 检查是否会超过最大长度（字节）
        /// </summary>
        /// <param name="text">输入的字符（串）</param>
        /// <returns>true表示会超过长度</returns>
        private bool CheckByteLengthFlow(string text)
        {
            int addedByteCount = GetByteLength(text);//输入的字符（串）的字节数
            int valueByteCount = GetByteLength(this.Text);//原来的值的字节数
            int selectionByteCount = GetByteLength(this.SelectedText);//被选中的字节数
            return m_MaxByteLength < (valueByteCount - selectionByteCount + addedByteCount);//当原来的值+新输入值-被选中值>最大长度时 为True
        }

        /// <summary>
        /// 取某个字符串的字节数
        /// </summary>
        /// <param name="text">指定的字符串</param>
        /// <returns>指定的字符串的字节数</returns>
        private int GetByteLength(string text)
        {
            // Encoding.Default depends on the platform, so the same text can count differently: a
            // CJK character is 2 bytes in a double-byte code page and 3 in UTF-8.
            return System.Text.Encoding.Default.GetBytes(text).Length;
        }
        #endregion

        public bool Enabled
        {
            get { return IsEnabledl; }
            set
            {
                // Instead of disabling the control, this makes it read-only, paints it
                // UnEnableColor and gives it focus. The base IsEnabled is left unchanged, so the
                // box still takes focus and events. Enabling always sets a white background.
                if (value == false)
                {
                    IsEnabledl = false;
                    this.IsReadOnly = true ;
                    this.Background = UnEnableColor;
                    this.Focus();
                }
                else
                {
                    IsEnabledl = true;
                    this.IsReadOnly = false;
                    this.Background = Brushes.White;
                }

            }
        }

        /// <summary>
        /// Shared by Enabled and IsEnabled, so each property reflects whichever of them was set
        /// last.
        /// </summary>
        bool IsEnabledl  = true;
        /// <summary>
        /// 不可用顏色
        /// </summary>
        public Brush UnEnableColor = Brushes.Silver;

        /// <summary>
        /// Hides UIElement.IsEnabled only for callers typed as Ar_TextBox; callers using a base
        /// type still read and set the base property.
        /// </summary>
        public bool IsEnabled
        {
            get { return IsEnabledl; }
            set
            {
                if (value == false)
                {
                    IsEnabledl = false;
                    this.IsReadOnly = true;
                    this.Background = UnEnableColor;
                    this.Focus();
                }
                else
                {
                    IsEnabledl = true;
                    this.IsReadOnly = false;
                    this.Background = Brushes.White;
                }

            }

        }
    }

}
