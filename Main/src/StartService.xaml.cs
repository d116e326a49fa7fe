/*
 * Lays out a price table of up to three service columns and nine data rows. The constructor
 * gathers the named XAML elements into arrays so the other methods can reach them by index.
 * SetPriceVisible reshapes the three title wrappers. InitializeDimensionAndFontSize sets the
 * heights, widths, separators and fonts from a row count and a column count. Btn_Click passes
 * clicks of the column buttons to a callback held in a field.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client
{
    public partial class StartService : Grid
    {
        protected bool _isInitialized = false;

        protected TextBlock[] _textTitleArray;
        protected TextBlock[] _textPriceArray;
        protected TextBlock[] _textNameArray;

        protected TextBlock[] _textArray1;
        protected TextBlock[] _textArray2;
        protected TextBlock[] _textArray3;
        protected TextBlock[] _textArray4;
        protected TextBlock[] _textArray5;
        protected TextBlock[] _textArray6;
        protected TextBlock[] _textArray7;
        protected TextBlock[] _textArray8;
        protected TextBlock[] _textArray9;

        /// <summary>
        /// Entry i holds the three cells of data row i, which sits in MainWrapper row 1 + i because
        /// row 0 is the title row.
        /// </summary>
        protected TextBlock[][] _textArrays;

        protected Button[] _buttonArray;

        protected Border[] _borderColumnSeperatorArray;

        protected int[] _serviceIds = null;

        /// <summary>
        /// Stays null until it is assigned, and while it is null button clicks do nothing.
        /// </summary>
        protected Action<object, RoutedEventArgs> _btnClickCallback = null;

        public StartService()
        {
            InitializeComponent();

            _textTitleArray = new TextBlock[] { TxtTitle1, TxtTitle2, TxtTitle3 };
            _textPriceArray = new TextBlock[] { TxtPrice1, TxtPrice2, TxtPrice3 };

            _textNameArray = new TextBlock[] { TxtName1, TxtName2, TxtName3, TxtName4, TxtName5, TxtName6, TxtName7, TxtName8, TxtName9 };

            _textArray1 = new TextBlock[] { Txt11, Txt12, Txt13 };
            _textArray2 = new TextBlock[] { Txt21, Txt22, Txt23 };
            _textArray3 = new TextBlock[] { Txt31, Txt32, Txt33 };
            _textArray4 = new TextBlock[] { Txt41, Txt42, Txt43 };
            _textArray5 = new TextBlock[] { Txt51, Txt52, Txt53 };
            _textArray6 = new TextBlock[] { Txt61, Txt62, Txt63 };
            _textArray7 = new TextBlock[] { Txt71, Txt72, Txt73 };
            _textArray8 = new TextBlock[] { Txt81, Txt82, Txt83 };
            _textArray9 = new TextBlock[] { Txt91, Txt92, Txt93 };

            // The order matters, because the layout loops treat position i here as MainWrapper row
            // 1 + i.
            _textArrays = new TextBlock[][] { _textArray1, _textArray2, _textArray3, _textArray4, _textArray5, _textArray6, _textArray7, _textArray8, _textArray9 };

            _buttonArray = new Button[] { Btn1, Btn2, Btn3 };

            _borderColumnSeperatorArray = new Border[] { BorderColumnSeperator1, BorderColumnSeperator2, BorderColumnSeperator3 };
        }

        protected void SetPriceVisible(bool visible)
        {
            foreach (var c in new Grid[] { TitleWrapper1, TitleWrapper2, TitleWrapper3 })
            {
                if (visible)
                {
                    // With prices shown, the title row gets 2 of 5 star parts and the price row
                    // gets 3, and the title text sits at the bottom next to the price.
                    c.RowDefinitions[0].Height = new GridLength(2, GridUnitType.Star);
                    c.RowDefinitions[1].Height = new GridLength(3, GridUnitType.Star);
                    ((TextBlock)(c.Children[0])).VerticalAlignment = VerticalAlignment.Bottom;
                }
                else
                {
                    // With prices hidden, the price row collapses to zero and the title fills the
                    // wrapper, centred; the cast expects the first child to be a TextBlock.
                    c.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    c.RowDefinitions[1].Height = new GridLength(0);
                    ((TextBlock)(c.Children[0])).VerticalAlignment = VerticalAlignment.Center;
                }
            }
        }

        protected void InitializeDimensionAndFontSize(int rowCount, int columnCount)
        {
            // A zero or negative count collapses all nine data rows but leaves the main height,
            // the title row and the fonts as they were.
            if (rowCount <= 0)
            {
                for (int i = 0; i < _textArrays.Length; i++)
                {
                    MainWrapper.RowDefinitions[1 + i].Height = new GridLength(0);
                }
            }
            else if (rowCount <= 5)
            {
                BorderMain.Height = 481;
                MainWrapper.RowDefinitions[0].Height = new GridLength(108);

                // Up to five rows share 300 units equally, so four rows get 75 each, and the font
                // sizes are left unchanged.
                var rowHeight = 300.0 / rowCount;

                for (int i = 0; i < rowCount; i++)
                {
                    MainWrapper.RowDefinitions[1 + i].Height = new GridLength(rowHeight);
                }

                for (int i = rowCount; i < _textArrays.Length; i++)
                {
                    MainWrapper.RowDefinitions[1 + i].Height = new GridLength(0);
                }
            }
            else
            {
                // Each row beyond five grows the frame and shrinks the title. For nine rows the
                // frame is 481 + 4 × 17.5 = 551, the title is 108 − 4 × 12.5 = 58, and each row is
                // (551 − 58) / 10 × 0.965 ≈ 47.57.
                var mainHeight = 481 + (rowCount - 5) * 17.5;
                var titleHeight = 108 - (rowCount - 5) * 12.5;

                var rowHeight = (mainHeight - titleHeight) / (rowCount + 1) * 0.965;

                BorderMain.Height = mainHeight;
                MainWrapper.RowDefinitions[0].Height = new GridLength(titleHeight);

                for (int i = 0; i < rowCount; i++)
                {
                    MainWrapper.RowDefinitions[1 + i].Height = new GridLength(rowHeight);
                }

                for (int i = rowCount; i < _textArrays.Length; i++)
                {
                    MainWrapper.RowDefinitions[1 + i].Height = new GridLength(0);
                }

                // For nine rows the heading is 24 − 6 = 18 and the cells are 18 − 2 = 16. Fonts
                // change only in this branch.
                var fontSize = 24 - (rowCount - 5) * 1.5;
                TxtServiceType.FontSize = fontSize;

                fontSize = 18 - (rowCount - 5) * 0.5;
                foreach (var textArray in _textArrays)
                {
                    foreach (var text in textArray)
                    {
                        text.FontSize = fontSize;
                    }
                }
            }

            // Column 0 is not a service column, so service column i is grid column 1 + i, while
            // its separator is at index i.
            for (int i = 0; i < columnCount; i++)
            {
                MainWrapper.ColumnDefinitions[1 + i].Width = new GridLength(1, GridUnitType.Star);

                _borderColumnSeperatorArray[i].Visibility = Visibility.Visible;
            }

            // The loop removes unused columns from the right. For two columns, columnRemove is 1,
            // so grid column 3 is set to zero width and separator 2 is collapsed.
            var columnRemove = _textTitleArray.Length - columnCount;
            for (int i = 0; i < columnRemove; i++)
            {
                MainWrapper.ColumnDefinitions[_textTitleArray.Length - i].Width = new GridLength(0);

                _borderColumnSeperatorArray[_textTitleArray.Length - i - 1].Visibility = Visibility.Collapsed;
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // The call happens only if a callback has been assigned.
            if (_btnClickCallback != null)
            {
                _btnClickCallback(sender, e);
            }
        }
    }
}
