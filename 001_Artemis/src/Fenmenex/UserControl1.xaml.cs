/*
 * A WPF user control whose constructor calls InitializeComponent, which builds the control from
 * its XAML markup; this must run before any element named in that markup is used.
 */
using System.Windows.Controls;

namespace Fenmenex
{
    /// <summary>
    /// UserControl1.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void textBox1_TextChanged_1(object sender, TextChangedEventArgs e)
        {
        }

        private void textBox1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void textBox1_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }


    }
}
