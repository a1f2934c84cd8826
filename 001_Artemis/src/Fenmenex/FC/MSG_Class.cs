/*
 * A single shared Hashtable maps string codes to display text: codes in the 100s hold short
 * labels, those in the 200s full sentences. Callers reach it through GetInstance().MSG_CHT.
 */
using System.Collections;
using System.Web.UI;

namespace Fenmenex.FC
{
    class MSG_Class
    {
        private Hashtable MSG_cht = new Hashtable();

        /// <summary>
        /// Created eagerly by the static initializer; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static MSG_Class instance = new MSG_Class();

        /// <summary>
        /// The field initializer has already created MSG_cht when this body runs. A duplicate code
        /// would make Hashtable.Add throw and fail the type's initialization.
        /// </summary>
        private MSG_Class()
        {
            MSG_CHT.Add("101", "新規");
            MSG_CHT.Add("102", "読込");
            MSG_CHT.Add("103", "登録");
            MSG_CHT.Add("104", "プリンタ");
            MSG_CHT.Add("105", "終了");
            MSG_CHT.Add("106", "処理選択");
            MSG_CHT.Add("107", "新規検索");
            MSG_CHT.Add("108", "売上検索");
            MSG_CHT.Add("109", "検　索");

            MSG_CHT.Add("201", "データをご指定ください！");
            MSG_CHT.Add("202", "データがありません！");
            MSG_CHT.Add("203", "終了してもよろしいですか？");
            MSG_CHT.Add("204", "確認");
            MSG_CHT.Add("205", "コードを入力してください！");
            MSG_CHT.Add("206", "データを登録しました！");
            MSG_CHT.Add("207", "データを登録しませんでした！");
            MSG_CHT.Add("208", "データを変更しました！");
            MSG_CHT.Add("209", "データを変更しませんでした！");
            MSG_CHT.Add("210", "データを削除してもよろしいですか？");
            MSG_CHT.Add("211", "データを削除しました！");
            MSG_CHT.Add("212", "データを削除しませんでした！");

            MSG_CHT.Add("213", "コード既に存在します。もう一度、入力してください！");
            MSG_CHT.Add("214", "データをクリアしてもよろしいですか？");

            
        }

        //实例化对象
        public static MSG_Class GetInstance()
        {
            return instance;
        }


        /// <summary>
        /// Returns the live table, so any caller's additions or removals are seen by every other
        /// user of the instance.
        /// </summary>
        public Hashtable MSG_CHT
        {
            get
            {
                return MSG_cht;
            }
        }


    }
}
