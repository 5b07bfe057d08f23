/*
 * A text box whose template supplies a placeholder text block and a reset button. The placeholder
 * shows only when the box is empty and unfocused, and the button is enabled only while there is
 * text. Focus and text events update these parts, which are looked up by name when the template is
 * applied.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MoneyTracker.Controls
{
    public class SearchTextBox : TextBox
    {
        private Button ResetButton;
        private TextBlock LbText;

        /// <summary>
        /// 注册<see cref="SearchTextBox"/>类的默认样式
        /// </summary>
        static SearchTextBox()
        {
            // Makes the control take its default template from the style keyed to SearchTextBox
            // rather than the TextBox one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(SearchTextBox)));
        }

        /// <summary>
        /// 初始化<see cref="SearchTextBox"/>类的新实例
        /// </summary>
        public SearchTextBox()
        {
            this.TextChanged += new TextChangedEventHandler(SearchTextBox_TextChanged);
            this.GotFocus += new RoutedEventHandler(SearchTextBox_GotFocus);
            this.LostFocus += new RoutedEventHandler(SearchTextBox_LostFocus);
        }

        void SearchTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _LostFocus();
        }

        void _LostFocus()
        {
            // The parts are null until OnApplyTemplate finds them, so focus changes before that do
            // nothing.
            if (LbText != null && string.IsNullOrEmpty(this.Text))
                LbText.Visibility = Visibility.Visible;
        }

        void _GotFocus()
        {
            if (LbText != null)
                LbText.Visibility = Visibility.Collapsed;
        }

        void SearchTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            _GotFocus();
        }

        void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _TextChanged();
        }

        void _TextChanged()
        {
            if (ResetButton != null)
                if (string.IsNullOrEmpty(this.Text))
                    ResetButton.IsEnabled = false;
                else
                    ResetButton.IsEnabled = true;
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            LbText=this.GetTemplateChild("LbText") as TextBlock;

            ResetButton = this.GetTemplateChild("ResetButton")
                as Button;

            ResetButton.Click += new RoutedEventHandler(ResetButton_Click);
            // Brings the button in line with any text set before the template was applied.
            _TextChanged();
        }
        void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text raises TextChanged, which disables the button again.
            this.Text = null;
        }
    }
}
