/*
 * A masked text box that edits a fixed template, in which each '_' is an editable slot and every
 * other character is a literal shown as is. Initialization maps screen positions to slot indexes
 * in indexInValue, and RightIndex and GetSelectionStart convert between the two. The raw value
 * holds one character per slot, with '_' for an empty slot. The editing overrides turn a caret and
 * selection into slot ranges, splice the value through Replace and move the caret past literals.
 * DoFormat merges the value back into the template for display, and IsFollow decides whether edits
 * shift the later slots.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Artemis;

namespace Fenmenex.Controls
{
    class Ar_MaskBox: Ar_TextBox
    {
        /// <summary>
        /// The default template is made only of slots and has no literals.
        /// </summary>
        private string m_Reg_Format = "____________________";
        /// <summary>
        /// Gives the slot index at each template position, or -1 for a literal; "__-__" gives [0,
        /// 1, -1, 2, 3].
        /// </summary>
        private int[] indexInValue;
        /// <summary>
        /// When true, Replace inserts text at its own length, so later slots shift. When false, the
        /// replaced span keeps its width.
        /// </summary>
        private bool isFollow = false;

        public Ar_MaskBox()
        {
            this.PreviewKeyDown += new KeyEventHandler(this.VELVERIO_MaskBox_KeyDown);
            Initialization();
        }
        #region 模版功能

        /// <summary>
        /// Rebuilds the map and resets the value to all empty slots, so setting RegFormat discards
        /// what was typed. For "__-__", MaxVLength becomes 4, Value becomes "____" and the screen
        /// shows "__-__".
        /// </summary>
        private void Initialization()
        {
            char[] cs = m_Reg_Format.ToCharArray();
            indexInValue = new int[cs.Length];
            int i = 0;
            string v = "";
            for (int x = 0; x < cs.Length; x++)
            {
                if (cs[x] == '_')
                {
                    indexInValue[x] = i;
                    i++;
                    v += '_';
                }
                else
                    indexInValue[x] = -1;
            }
            MaxVLength = i;//放入可以有效值的长度  
            this.Value = v;//赋"空"值  
            this.MaxLength = this.m_Reg_Format.Length;

            this.Text = m_Reg_Format;//显示屏幕  
            this.SelectionStart = 0;
        }
        /// 获取或设置字符格式，“”为任意格式  
        [Browsable(true)]
        [DisplayName("格式(RegFormat)")]
        [Description("获取或设置字符格式，“”为任意格式")]
        public virtual string RegFormat
        {
            get
            {
                return m_Reg_Format;
            }
            set
            {
                m_Reg_Format = value;
                Initialization();
            }
        }
        /// 获取或设置控件的值，不含格式符（如“_”等）  
        [DisplayName("值")]
        [Description("控件的值，不包含格式信息")]
        public override string Value
        {
            get
            {
                // Empty slots read back as spaces, so a stored "a_b_" returns "a b ".
                return base.Value.Replace('_', ' ');
            }
            set
            {
                // Input is fitted to exactly MaxVLength characters. With 4 slots, "ab" becomes
                // "ab__", and "a b c" is cut to "a b " and stored as "a_b_".
                if (value.Length >= this.MaxVLength)
                {
                    base.Value = value.Substring(0, MaxVLength).Replace(' ', '_');
                }
                else
                {
                    int vlength = value.Length;
                    for (int i = 0; i < MaxVLength - vlength; i++)
                    {
                        value += '_';
                    }
                    base.Value = value.Replace(' ', '_');
                }
            }
        }
        [DisplayName("IsFollow")]
        [Description("退格与删除时值是否跟进")]
        public bool IsFollow
        {
            get { return isFollow; }
            set { isFollow = value; }
        }
        /// <summary>
        /// Each template slot takes the character at its slot index in str, unless that character
        /// is a space, which leaves '_' on screen. The loop stops once str's length in characters
        /// has been placed or the template ends, and the caret goes where it stopped. With "__-__"
        /// and "ab  ", the result is "ab-__" and the caret ends at 5.
        /// </summary>
        protected override string DoFormat(string str)
        {
            char[] c = str.ToCharArray();
            char[] c2 = m_Reg_Format.ToCharArray();
            //替换  
            int p = 0;
            int i = 0;
            for (; i < c2.Length && p < c.Length; i++)
            {
                if (c2[i] == '_' && c[indexInValue[i]] != ' ')
                {
                    c2[i] = c[indexInValue[i]];
                    p++;
                }
            }
            //移动光标  
            SelectionStart = i;
            return new string(c2);
        }
        /// <summary>
      ///  替换字符串，相当于substring().  
        /// </summary>
        /// <param name="startIndex">替换开始值</param>
        /// <param name="lenth">替换长度</param>
        /// <param name="str">替换的字符串</param>
        private bool Replace(int startIndex, int lenth, string str)
        {
            try
            {
                // Both ends are slot indexes: the first slot at or after startIndex, and the first
                // slot at or after startIndex + lenth, or the value length if no slot is left.
                // RightIndex ignores the -1 because it adds only positive offsets.
                int startindex = this.RightIndex(startIndex, -1, false);//向后
                int andindex = this.RightIndex(startIndex, lenth, false);

                // This is the number of slots covered. In "__-__" with the value "abcd",
                // Replace(3, 1, "x") spans slot 2 up to slot 3, so the count is 1 and the result
                // is "abxd".
                int and_startindex = andindex - startindex;
                if (and_startindex < 0) and_startindex = 0;//否则传入为负数
                string s1 = "";
                string s2 = "";
                string s3 = "";
                if (startindex > 0)
                {
                    s1 = this.value.Substring(0, (startindex));
                }
                if (andindex < this.MaxVLength)
                    s2 = this.value.Substring(andindex);

                // With IsFollow, str goes in at its own length and the Value setter pads or cuts
                // the result, so deleting at slot 0 of "abcd" gives "bcd_". Otherwise str is cut
                // or padded with '_' to the count, so the same delete gives "_bcd".
                if (isFollow)
                { s3 = str; }
                else
                {
                    if (str.Length >= and_startindex)//要替换的值太长
                    {
                        s3 = str.Substring(0, and_startindex);
                    }
                    else
                    {
                        s3 = str;
                        for (int i = 0; i < and_startindex - str.Length; i++)
                        {
                            s3 += "_";
                        }
                    }
                }
                // The value is assigned last, so an exception while splicing above leaves it
                // untouched and the method returns false.
                this.Value = (s1 + s3 + s2);
                return true;
            }
            catch { return false; }

        }
        /// <summary>
        /// 实际值的索引向后找索引，没有则返回值的长度  
        /// </summary>
        /// <param name="indexInText">位置</param>
        /// <param name="length">偏移长度，只有正数向后偏移</param>
        /// <param name="forward">true为向前，false为向后</param>
        /// <returns></returns>
        private int RightIndex(int indexInText, int length, bool forward)
        {
            // Only a positive length moves the start. With forward true the scan walks back to the
            // nearest slot at or before the position; otherwise it walks ahead to the nearest slot
            // at or after it. In "__-__", position 2 gives slot 2 scanning ahead and slot 1
            // scanning back.
            int v = indexInText;
            if (length != 0)
                if (length > 0)
                {
                    v += length;
                }
            if (forward)
                for (int i = v; i >= 0 && i < this.indexInValue.Length; i--)
                {
                    if (indexInValue[i] != -1)
                        return indexInValue[i];
                }
            else
            {
                for (int i = v; i >= 0 && i < this.indexInValue.Length; i++)
                {
                    if (indexInValue[i] != -1)
                        return indexInValue[i];
                }

            }
            // A position with no slot in the scan direction, including one past the template's
            // end, resolves to the value length.
            return this.value.Length;
        }
        /// <summary>
        /// 根据实际值索引获得文本于屏幕的索引  
        /// </summary>
        /// <param name="posInValue">值的位置</param>
        /// <returns></returns>
        private int GetSelectionStart(int posInValue)
        {
            // Maps a slot back to its screen position, so slot 2 in "__-__" is at position 3. The
            // first match wins.
            for (int j = 0; j < this.m_Reg_Format.Length; j++)
            {
                if (indexInValue[j] == posInValue)
                {
                    return j;
                }
            }//能运行到这，肯定是超出格式上限啦。  
            return this.m_Reg_Format.Length;
        }

        #endregion
        #region itembox事件

        private void VELVERIO_MaskBox_Click(object sender, EventArgs e)
        {
            // With every slot empty the caret goes to the start. Otherwise it snaps to the first
            // slot at or after the clicked position.
            if (this.Value.Replace(" ", "") == "")
            {
                this.SelectionStart = 0;
            }
            else
            {
                this.SelectionStart = GetSelectionStart(RightIndex(this.SelectionStart, 0, false));
            }
        }

        /// <summary>
        /// Runs on PreviewKeyDown, before the text box moves the caret itself, so one extra step
        /// here lets the default move skip a literal. In "__-__" with the caret at 1, Right first
        /// moves it to 2 and the default move then lands at 3.
        /// </summary>
        private void VELVERIO_MaskBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Right:
                case Key.Down:
                    if (NeedMoveTwiceR())
                    {
                        SelectionStart = SelectionStart + 1;
                    }
                    break;
                case Key.Left:
                case Key.Up:
                    if (NeedMoveTwiceL())
                    {
                        SelectionStart = SelectionStart - 1;
                    }
                    break;
                case Key.Space:
                    // Space is swallowed because a space in Value stands for an empty slot.
                    e.Handled = true;
                    break;
                default:

                    break;
            }
        }
        /// <summary>
        /// 右键判定是否需要再次+1移动
        /// </summary>
        /// <returns></returns>
        private bool NeedMoveTwiceR()
        {
            // True when the character after the caret is a literal. The caret must be before the
            // last position so the lookup stays in range.
            if (SelectionStart < this.m_Reg_Format.Length - 1 && m_Reg_Format.ToCharArray()[SelectionStart + 1] != '_') return true;
            else return false;
        }
        private bool NeedMoveTwiceL()
        {
            if (SelectionStart > 0 && m_Reg_Format.ToCharArray()[SelectionStart - 1] != '_') return true;
            else return false;
        }

        #endregion

        #region 继承父类方法

        public override bool AddCharToValue(int SelectionStart, int SelectionLength, string str)
        {
            bool backValue = false;

            // BackFromValue also calls this with an empty string and length 1 to clear a single
            // slot.
            if (SelectionLength == 0)
            {

                // With no selection, a character is written only into an empty slot. An occupied
                // slot, or no slot after the caret, is left unchanged and the call still reports
                // true.
                if (RightIndex(SelectionStart, 0, false) < value.Length && value.ToCharArray()[RightIndex(SelectionStart, 0, false)] == '_')
                    backValue = Replace(SelectionStart, 1, str);
                else
                    return true;
            }
            else//可做选中多个文字时变为一个文字  
                backValue = Replace(SelectionStart, SelectionLength, str);

            // Without IsFollow, an edit covers at least one slot, and the step is capped by str's
            // length, so an empty str leaves the caret on the same slot. Typing "x" at position 1
            // of "__-__" moves the caret to slot 2, which is position 3, skipping the literal.
            if (SelectionStart >= 0 && SelectionStart < this.m_Reg_Format.Length)
            {
                int len =0;
                if(!isFollow)
                {
                     len = (SelectionLength == 0) ? 1 : SelectionLength;

                }
                else
                     len = SelectionLength;
                len = Math.Min(str.Length, len);
                this.SelectionStart = GetSelectionStart(RightIndex(SelectionStart, len, false));
            }
            else
            {
                // A caret outside the template is moved to the end.
                this.SelectionStart = this.m_Reg_Format.Length;
            }
            SelectionLength = 0;
            return backValue;
        }

        public override bool BackFromValue(int SelectionStart, int SelectionLength)
        {
            bool backValue = false;
            // A selection is cleared through Replace with an empty string, and the caret stays at
            // the start of the selection.
            if (SelectionLength > 0)
            {
                backValue = Replace(SelectionStart, SelectionLength, "");
                if (SelectionStart > 0)
                    this.SelectionStart = SelectionStart;
                else
                    this.SelectionStart = 0;
               
                SelectionLength = 0;
                return backValue;
            }
            else if (SelectionStart > 0)
            {
                // With no selection, the nearest slot at or before the previous position is found
                // and cleared through AddCharToValue, so backspace skips literals. Without
                // IsFollow, in "__-__" with "abcd" and the caret at 3, slot 1 is cleared to give
                // "a_cd" and the caret lands at 1.
                SelectionStart = GetSelectionStart(RightIndex(SelectionStart - 1, 0, true));
                backValue = AddCharToValue(SelectionStart, 1, "");
                this.SelectionStart = SelectionStart;
            }
            else
            {
                // At the start there is nothing to erase, so the call reports success without
                // changing anything.
                backValue = true;
                this.SelectionStart = 0;
            }
            SelectionLength = 0;
            return backValue;
        }

        public override bool DeleteFromValue(int SelectionStart, int SelectionLength)
        {
            bool backValue = false;
            if (SelectionLength > 0)
            {
                backValue = Replace(SelectionStart, SelectionLength, "");
                this.SelectionLength = 0;
                this.SelectionStart = SelectionStart;
                return backValue;
            }
            else if (SelectionStart < this.m_Reg_Format.Length)
            {
                // Clears the first slot at or after the caret and leaves the caret in place. With
                // the caret on a literal, such as position 2 in "__-__", both ends resolve to the
                // same slot, so the count is 0 and nothing is cleared.
                backValue = Replace(SelectionStart, 1, "");
                this.SelectionLength = 0;
                this.SelectionStart = SelectionStart;
                return backValue;
            }

            // Past the end of the template nothing is removed, and the call reports success.
            this.SelectionLength = 0;
            this.SelectionStart = SelectionStart;
            return true;
        }
        protected override bool IsByteLengthFlow(string text)
        {
            try
            {
                // Sums the filled slots, minus what GetLengthOFCopy returns, plus the incoming
                // text, and compares that total with the slot count. With 4 slots, 3 filled,
                // nothing subtracted and 2 incoming, 5 exceeds 4, so the method returns true. When
                // LengthByByte is set, lengths are counted through DBCL.Fu_GetStringTureLength.
                int totalLength = LengthByByte ? DBCL.Fu_GetStringTureLength(text) : text.Length;
                int mLength = LengthByByte ? DBCL.Fu_GetStringTureLength(this.Value.Replace(" ", "")) : this.Value.Replace(" ", "").Length;
                int lengthOfCopyText = GetLengthOFCopy(LengthByByte);
                return MaxVLength < ((mLength - lengthOfCopyText) + totalLength);
            }
            catch
            {
                return base.IsByteLengthFlow(text);
            }
        }
        #endregion


    }
}
