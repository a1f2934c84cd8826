/*
 * Holds three stateless helpers that each work only on their arguments. CheckMode turns a short
 * format code into a regular expression that matches any character the format does not allow.
 * Fu_GetDecimalValue rounds or cuts a double to a set number of decimals, using decimal
 * arithmetic. CreateDC creates an AutoMidClass by searching the types of the assemblies loaded in
 * the current application domain.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;
using System.Web.Security;
using Artemis;

namespace Fenmenex.FC
{
    public class Function_Class
    {
        MSG_Class MC = MSG_Class.GetInstance();

        /// <summary>
        /// 依格式來源產生檢查文字用的正規表達式
        /// </summary>
        /// <param name="formatvalue">檢查的格式來源</param>
        /// <returns>正規表達式,格式來源為空時回傳空字串</returns>
        public string CheckMode(string formatvalue)
        {
            // For example, "A9." gives [^A-Z0-9.] plus newline, carriage return, backspace, tab
            // and space, so "AB 12" has no match and "ab" does. Codes are matched
            // case-sensitively, and any other character in formatvalue adds nothing.
            if (DBCL.Fu_All2String(formatvalue) == "") return "";
            // One negated class of every allowed character; a match anywhere, on any line, is a
            // character outside the format.
            string strP = "[^";
            if (formatvalue.IndexOf("A") != -1) strP = strP + "A-Z";
            if (formatvalue.IndexOf("a") != -1) strP = strP + "a-z";
            if (formatvalue.IndexOf("9") != -1) strP = strP + "0-9";
            if (formatvalue.IndexOf("+") != -1) strP = strP + "+\\-";
            if (formatvalue.IndexOf("#") != -1) strP = strP + "#$&%?!";
            if (formatvalue.IndexOf("*") != -1) strP = strP + "*/";
            if (formatvalue.IndexOf(".") != -1) strP = strP + ".";

            strP = strP + "\n\r\b\t" + Convert.ToChar(" ");

            strP = strP + "]";

            return strP;

        }

        /// <summary>
        /// 四捨五入-若iDigit輸入6的話(1,000,000)
        /// </summary>
        /// <param name="value">欲四捨五入的值</param>
        /// <param name="iDigit">取到小數點下第幾位數</param>
        /// <param name="bIsRound">是否四捨五入(true)</param>
        /// <returns></returns>
        public double Fu_GetDecimalValue(double value, int iDigit, bool bIsRound)
        {
            // With iDigit 2 the divisor is 100, and 2.345 rounds to 2.35 or truncates to 2.34
            // (234.5 cut to 234, then divided by 100). decimal.Round accepts only 0 to 28 places,
            // so a negative iDigit throws in the rounding branch, while truncation with -1 turns
            // 1234 into 1230.
            Decimal divisor = decimal.Parse(Math.Pow(10, iDigit).ToString(), System.Globalization.NumberStyles.Float);

            // The value goes through its string form, so the decimal holds the digits that double
            // prints rather than the exact binary value; an exponent form such as "1E-05" is read
            // too.
            Decimal d = decimal.Parse(value.ToString(), System.Globalization.NumberStyles.Float);

            // NaN, infinity or a value beyond decimal's range makes the Parse above throw.
            Decimal returnValue;

            if (bIsRound)
            {
                returnValue = decimal.Round(d, iDigit, MidpointRounding.AwayFromZero);
            }
            else
            {
                returnValue = decimal.Truncate(d * divisor) / divisor;
            }

            return double.Parse(returnValue.ToString());
        }

        /// <summary>
        /// 建立動態類別物件
        /// </summary>
        /// <param name="_ClassName">類別名稱</param>
        /// <param name="_Namespace">若有同名類別的命名空間</param>
        /// <returns>回傳物件</returns>
        public AutoMidClass CreateDC(string _ClassName, string _Namespace)
        {
            Assembly[] asAssembly = System.Threading.Thread.GetDomain().GetAssemblies();
            AutoMidClass ClassID;
            Type[] appTypes = new Type[]{};

            if (_ClassName != "")
            {
                // This fallback object gets the name without its last six characters, so
                // "ABCDEFGHIJ" gives "ABCD", and a shorter name throws. It is returned when the
                // search finds no type.
                ClassID = new AutoMidClass(_ClassName.Substring(0, _ClassName.Length - 6), 0);

                if (_Namespace != "")
                {
                    string FullName = _Namespace + "." + _ClassName;
                    foreach (Assembly asb in asAssembly)
                    {
                        string[] Fullnames = asb.FullName.Split(',');

                        // Only the first assembly whose simple name appears inside _Namespace is
                        // searched.
                        if (_Namespace.Contains(Fullnames[0]))
                        {

                            appTypes = asb.GetTypes();
                            break;
                        }

                    }
                    if (appTypes != null)
                    {
                        foreach (Type appType in appTypes)
                        {
                            if (appType.FullName == FullName)
                            {
                                // A matching type with no public parameterless constructor leaves
                                // cti null, so the call throws; a matching type that is not an
                                // AutoMidClass fails the cast.
                                ConstructorInfo cti = appType.GetConstructor(Type.EmptyTypes);
                                ClassID = (AutoMidClass)cti.Invoke(null);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    string classname2 = "." + _ClassName;
                    bool bFound = false;
                    foreach (Assembly asb in asAssembly)
                    {
                        string[] Fullnames = asb.FullName.Split(',');

                        // Only assemblies with no public key token are searched, and the first
                        // type whose name ends in "." + _ClassName is used.
                        if (Fullnames[3] == " PublicKeyToken=null")
                        {
                            appTypes = asb.GetTypes();
                            foreach (Type appType in appTypes)
                            {
                                if (appType.FullName.EndsWith(classname2))
                                {
                                    ConstructorInfo cti = appType.GetConstructor(Type.EmptyTypes);
                                    ClassID = (AutoMidClass)cti.Invoke(null);
                                    bFound = true;
                                    break;
                                }
                            }

                            if (bFound) break;
                        }
                    }
                }
            }
            else
            {
                ClassID = new AutoMidClass(0);
            }           

            return ClassID;
        }
    }
}
