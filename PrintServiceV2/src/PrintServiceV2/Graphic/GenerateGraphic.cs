/*
 * Lays out receipt content from top to bottom on a System.Drawing Graphics surface, using a
 * vertical cursor that each drawing call reads and then moves down. Callers build one instance per
 * surface, may change fonts, and chain the fluent methods. Each text, rule, picture or spacing
 * call draws at the current cursor and then advances it by the line step or by a measured height.
 * The line step is recomputed from the general font whenever fonts change, so font calls must come
 * before the text they affect. Item lines are wrapped by measured width against the paper width,
 * and ConvertNameValues turns a list of name/value commands into the same calls.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrintService.Model;
using System.Drawing.Drawing2D;

namespace PrintServiceV2.Graphic
{
    public class GenerateGraphic
    {
        /// <summary>
        /// Multiplier used in AddText: drawn text advances by its own measured height only when
        /// that height exceeds this many line steps.
        /// </summary>
        const int LINE_SPACE = 2;
        Graphics _g;
        /// <summary>
        /// Vertical cursor in page units. Every drawing method draws at this y and then increases
        /// it, so calls must be made in print order.
        /// </summary>
        int _currentPosition = 0;
        /// <summary>
        /// Distance one text row moves the cursor. RecalculateSpace replaces it whenever the
        /// general font changes.
        /// </summary>
        int _spaceAfterLine = 16;
        Font _generalFont;//default font
        Font _titleFont;
        Font _footerFont;
        Font _shopNameFont;
        /// <summary>
        /// Printable width in page units, used for centering, right alignment and wrapping. The
        /// constructor replaces it when a nonzero paper width is passed.
        /// </summary>
        int _width = 189;
        Font _snapshotFont;
        double w1;
        /// <summary>
        /// Indent put before continuation lines of wrapped item names, toppings and comments.
        /// </summary>
        const string STRING_SPACE = "       "; // for long text

        public string ByWho { get; set; }

        /// <summary>
        /// Command names that ConvertNameValues compares against NameValue.Name.
        /// </summary>
        const string PRINT_TITLE = "PrintTitle";
        const string PRINT_COMMENT = "PrintComment";
        const string LINE_FEED = "LineFeed";
        const string PRINT_LINE = "PrintLine";
        const string PRINT_DOUBLE_LINE = "PrintDoubleLine";
        const string PRINT_DOTTED_LINE = "PrintDottedLine";
        const string PRINT_TEXT_LINE = "PrintTextLine";
        const string PRINT_FULL_LINE = "PrintFullLine";
        const string SET_FONT_SIZE = "SetFontSize";
        const string PRINT_BIG_FONT = "PrintBigFont";
        const string SET_FONT_DEFAULT = "SetFontDefault";


        /// <summary>
        /// A paperWidth of zero keeps the default width of 189. Fonts and the line step are set up
        /// here by measuring with the Graphics, so the surface must be usable when the constructor
        /// runs.
        /// </summary>
        public GenerateGraphic(Graphics printGraphics, int paperWidth = 0)
        {
            if (paperWidth != 0)
            {
                _width = paperWidth;
            }

            _g = printGraphics;

            SetDefaultFonts();
        }

        /// <summary>
        /// Set default fonts into variable
        /// </summary>
        public void SetDefaultFonts()
        {
            // If reading any of the four fonts from settings throws, the catch sets all four to
            // the Arial fallback, replacing any font already built in the try block.
            try
            {
                var settingInfo = AppSettings<TorsadexSetting>.GetData().Setting;

                _shopNameFont = new Font(settingInfo.ShopNameFont.FontFamily, settingInfo.ShopNameFont.FontSize, settingInfo.ShopNameFont.FontStyle);

                _generalFont = new Font(settingInfo.GeneralFont.FontFamily, settingInfo.GeneralFont.FontSize, settingInfo.GeneralFont.FontStyle);

                _titleFont = new Font(settingInfo.TitleFont.FontFamily, settingInfo.TitleFont.FontSize, settingInfo.TitleFont.FontStyle);

                _footerFont = new Font(settingInfo.FooterFont.FontFamily, settingInfo.FooterFont.FontSize, settingInfo.FooterFont.FontStyle);
            }
            catch (Exception)
            {
                _shopNameFont = new Font("Arial", 14, FontStyle.Bold);
                _generalFont = new Font("Arial", 10);
                _titleFont = new Font("Arial", 11);
                _footerFont = new Font("Arial", 9);
            }
            // The line step depends on the general font just chosen, so it is recomputed last.
            RecalculateSpace();
        }

        /// <summary>
        /// Draws at the left edge and always advances exactly one line step, whatever the text's
        /// measured height. Unlike AddText, it returns nothing and cannot be chained.
        /// </summary>
        public void AddBase(string text, StringFormat sf = null, Font font = null)
        {
            if (font == null)
                font = _generalFont;

            if (sf == null)
                sf = new StringFormat();

            // get size each string then stack it together
            _g.DrawString(text, font, Brushes.Black, 0, _currentPosition, sf);
            _currentPosition += _spaceAfterLine;
        }

        /// <summary>
        /// Auto detect line space
        /// </summary>
        public GenerateGraphic AddText(string text, StringFormat sf = null, Font font = null)
        {
            if (font == null)
                font = _generalFont;

            // get size each string then stack it together
            _g.DrawString(text, font, Brushes.Black, 0, _currentPosition, sf);
            // Tall text, such as a multi-line string, advances by its own height. For example,
            // with a step of 18, a measured height of 40 is above 36 and moves the cursor 40,
            // while a height of 30 moves it only 18.
            var size = _g.MeasureString(text, font);
            float height = size.Height;
            if (height > _spaceAfterLine*LINE_SPACE)
            {
                _currentPosition += (int)height;
            }
            else
            {
                _currentPosition += _spaceAfterLine;
            }
            return this;
        }

        public GenerateGraphic AddTextCenter(string text, StringFormat sf = null, Font font = null)
        {
            if (font == null)
                font = _generalFont;

            if (sf == null)
            {
                // The layout box spans the full paper width and is one font height tall, so the
                // text is centered within that strip.
                sf = StringFormat.GenericTypographic;
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.FitBlackBox;
                sf.Trimming = StringTrimming.Word;
            }

            float fontHeight = font.Height;
            // get size each string then stack it together
            _g.DrawString(text, font, Brushes.Black, new RectangleF(new PointF(0, _currentPosition), new SizeF(_width, fontHeight)), sf);
            // Advances one line step even when the font is taller than the step.
            _currentPosition += _spaceAfterLine;
            return this;
        }

        public GenerateGraphic AddTextRight(string text, StringFormat sf = null, Font font = null)
        {
            if (font == null)
                font = _generalFont;

            // Default sting format for drawing
            if (sf == null)
            {
                // Far alignment in a box of full paper width puts the text against the right edge.
                sf = StringFormat.GenericTypographic;
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Far;
                sf.FormatFlags = StringFormatFlags.FitBlackBox;
                sf.Trimming = StringTrimming.Word;
            }

            float fontHeight = font.Height;
            // get size each string then stack it together
            _g.DrawString(text, font, Brushes.Black, new RectangleF(new PointF(0, _currentPosition), new SizeF(_width, fontHeight)), sf);
            _currentPosition += _spaceAfterLine;
            return this;
        }

        /// <summary>
        /// Same as AddTextCenter, but defaults to the title font.
        /// </summary>
        public GenerateGraphic AddTitle(string text, StringFormat sf = null, Font font = null)
        {
            if (font == null)
                font = _titleFont;
            AddTextCenter(text, sf, font);
            return this;
        }

        public GenerateGraphic AddKeyValue(string key, string value, StringFormat sf = null, Font font = null)
        {

            // The key box starts at x 0 and is exactly the measured key width. The value box takes
            // the rest of the paper width, and the value is right-aligned in it. For example,
            // paper width 189 and key width 60 give a value box starting at x 60 that is 129 wide.
            sf = StringFormat.GenericTypographic;
            sf.FormatFlags = StringFormatFlags.FitBlackBox;
            sf.Trimming = StringTrimming.Word;

            sf.Alignment = StringAlignment.Near;
            if (font == null)
                font = _generalFont;

            float w1 = _g.MeasureString(key, font).Width;
            int h1 = font.Height;

            _g.DrawString(key, font, Brushes.Black, new RectangleF(new PointF(0, _currentPosition), new SizeF(w1, h1)), sf);

            sf.Alignment = StringAlignment.Far;
            _g.DrawString(value, font, Brushes.Black, new RectangleF(new PointF(w1, _currentPosition), new SizeF(_width - w1, h1)), sf);

            _currentPosition += _spaceAfterLine;

            return this;
        }

        /// <summary>
        /// Draws the key in a 12-point face and the value in a 9-point face of the general font
        /// family, on one row. The key box is the key's width measured in the given font plus 100,
        /// and the value is right-aligned in the space after that measured width.
        /// </summary>
        public GenerateGraphic AddKeyValueOnlyForTable_OneByOne(string key, string value, StringFormat sf = null, Font font = null)
        {
            sf = StringFormat.GenericTypographic;
            sf.FormatFlags = StringFormatFlags.FitBlackBox;
            sf.Trimming = StringTrimming.Word;

            sf.Alignment = StringAlignment.Near;
            if (font == null)
                font = _generalFont;

            Font biggerFont = new Font(_generalFont.FontFamily, 12);

            Font smallFont = new Font(_generalFont.FontFamily, 9);

            float w1 = _g.MeasureString(key, font).Width;
            int h1 = font.Height;

            _g.DrawString(key, biggerFont, Brushes.Black, new RectangleF(new PointF(0, _currentPosition), new SizeF(w1 + 100, h1)), sf);

            sf.Alignment = StringAlignment.Far;
            _g.DrawString(value, smallFont, Brushes.Black, new RectangleF(new PointF(w1, _currentPosition), new SizeF(_width - w1, h1)), sf);

            _currentPosition += _spaceAfterLine;

            return this;
        }


        public GenerateGraphic AddCommentItalic(string text, StringFormat sf = null, Font font = null)
        {
            // With no font given, an italic copy of the general font is made for this call and
            // disposed once AddText has drawn with it.
            if (font == null)
                using (var italic = new Font(_generalFont.FontFamily, _generalFont.Size, FontStyle.Italic))
                    return AddText(text, sf, italic);
            AddText(text, sf, font);
            return this;
        }

        public GenerateGraphic AddCustom()
        {
            return this;
        }

        private void RecalculateSpace()
        {
            if (_generalFont != null)
            {
                switch ((int)_generalFont.Size)
                {
                    case 9:
                        _spaceAfterLine = 17; ;
                        break;
                    case 10:
                        _spaceAfterLine = 18;
                        break;
                    case 11:
                        _spaceAfterLine = 19;
                        break;
                    case 12:
                        _spaceAfterLine = 20;
                        break;
                    case 13:
                        _spaceAfterLine = 20;
                        break;
                    case 14:
                        _spaceAfterLine = 21;
                        break;
                    case 15:
                        _spaceAfterLine = 21;
                        break;
                    case 16:
                        _spaceAfterLine = 27;
                        break;
                    case 17:
                        _spaceAfterLine = 30;
                        break;
                    case 18:
                        _spaceAfterLine = 25;
                        break;
                    case 19:
                        _spaceAfterLine = 26;
                        break;
                    case 20:
                        _spaceAfterLine = 27;
                        break;
                    default:
                        _spaceAfterLine = 16;
                        break;
                }
            }

            // The final line step is the measured height of a sample string in the general font,
            // rounded to an integer; for example, a height of 16.6 gives 17.
            var size = _g.MeasureString("SHOP NAME", _generalFont);
            float heightOfString = size.Height;
            _spaceAfterLine = Convert.ToInt32(heightOfString * 1f);
        }

        /// <summary>
        /// Replaces the general font with regular Arial at the given size, then recomputes the line
        /// step.
        /// </summary>
        public void SetFontSize(int size)
        {
            _generalFont = new Font("Arial", size);
            RecalculateSpace();
        }

        /// <summary>
        /// When bold is set, the font uses FontStyle.Bold alone in place of the style from fontSet.
        /// </summary>
        public void SetFontSize(FontSet fontSet, bool bold = false)
        {
            if (bold)
            {
                _generalFont = new Font(fontSet.FontFamily, fontSet.FontSize, FontStyle.Bold);
            }
            else
            {
                _generalFont = new Font(fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle);
            }
            RecalculateSpace();

        }

        /// <summary>
        /// Builds quantity plus name, optionally followed by the line total in parentheses. It then
        /// splits this into words, wraps them to the paper width, and adds toppings, comments and a
        /// small gap.
        /// </summary>
        public GenerateGraphic AddItemLine(ReceiptItem item, bool printKitchenLineWithPrice = false, bool alwaysQuantityOne = false)
        {

            // item quantity must be max 6 characters (include space)
            // for example: 9.12, 10.123
            string linePrint = "";
            string quantity = convertQtyTo6Chars(item.Quantity);

            if (alwaysQuantityOne)
            {
                // for kitchen where item quantity = 1 and there is only 1 item per print command
                quantity = convertQtyTo6Chars(1);
            }

            linePrint = quantity + item.Name;

            if (printKitchenLineWithPrice)
            {
                // The total is unit price times quantity; for example, price 45 and quantity 2
                // give 90.
                string price = (item.Price * Convert.ToDecimal(item.Quantity)).ToString();
                linePrint += $"   (฿{price})";
            }

            // Backslashes act as word breaks just like spaces and are dropped, and repeated
            // separators leave no empty words. The trailing padding from convertQtyTo6Chars is
            // therefore removed here, and addArrayString puts two spaces after the first word
            // instead.
            var words = linePrint.Split(new char[] { '\\', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            addArrayString(words);

            addTopping_Comment(item);

            addSpaceIfTopping_Comment(item);

            return this;
        }


        /// <summary>
        /// Greedy word wrap. The measured widths of the words are summed, excluding the space
        /// appended after each. When the sum passes the paper width, the line so far is flushed and
        /// the current word starts the next line. A word containing a newline ends its line right
        /// after it. Each finished line is drawn with AddText.
        /// </summary>
        void addArrayString(string[] originalLines)
        {
            List<string> newLines = new List<string>();

            StringBuilder line = new StringBuilder();

            double lineLen = 0;

            for (int i = 0; i < originalLines.Length; i++)
            {
                string item = originalLines[i];

                string curString = item;

                if (i == 0)
                {
                    // The first word, which is the quantity when called from AddItemLine, gets two
                    // extra spaces to separate it from the name.
                    curString =  item + "  ";
                }

                float len = _g.MeasureString(curString, _generalFont).Width;

                lineLen += len;
                if (lineLen > _width)
                {
                    // Create a newLine of words
                    newLines.Add(line.ToString());
                    line.Clear();
                    // The new line starts out with the width of the word that did not fit.
                    lineLen = len;
                }

                line.Append(curString + " ");

                // Add next word
                if (curString.Contains("\n"))
                {
                    // A word carrying a newline forces a break, and the width count restarts from
                    // zero.
                    newLines.Add(line.ToString());
                    line.Clear();
                    lineLen = 0;
                }
            }

            if (line.Length > 0)
                newLines.Add(line.ToString());

            foreach (string s in newLines)
            {
                AddText(s);
            }
        }

        public GenerateGraphic AddItemLineWithPrice(ReceiptItem item)
        {
            string quantity = convertQtyTo6Chars(item.Quantity);
            string linePrint = quantity + item.Name;

            if (item.Discount > 0)
            {
                linePrint += $"  ({item.DiscountText})";
            } // check price length

            // If the item text and the formatted price fit the paper width together, one key/value
            // row is drawn. Otherwise the text is wrapped into the width left beside the price.
            float lengthItem = _g.MeasureString(linePrint, _generalFont).Width;
            float lenPrice = _g.MeasureString(item.ExtendedPrice.ToString("N"), _generalFont).Width;

            if (lengthItem + lenPrice > _width)
            {
                List<string> itemWithNoPrice = new List<string>();
                itemWithNoPrice.Add(quantity); // add quantity
                foreach (var text in item.Name.Split(' ').ToList())
                {
                    itemWithNoPrice.Add(text);
                }

                if (item.Discount > 0)
                {
                    itemWithNoPrice.Add("(" + item.DiscountText + ")");
                }


                // Wrapped text may only use the width not taken by the price; for example, 189
                // minus a price width of 40 leaves 149.
                float availableWidth = _width - lenPrice;

                string line = "";
                string incrementString = "";

                int index = 0;

                bool isWriteSum = true;

                // Tokens are added one at a time. When the line grows past the available width,
                // the text gathered before this token is emitted and the token starts a new line.
                // The first emitted chunk carries the price through AddKeyValue, and later chunks
                // are indented with STRING_SPACE and drawn without a price.
                foreach (var text in itemWithNoPrice)
                {
                    line += text;

                    // No space is added after the quantity token, because convertQtyTo6Chars has
                    // already padded it.
                    if (index == 0)
                    {
                        line += "";
                    }
                    else
                    {
                        line += " ";
                    }


                    if (_g.MeasureString(line, _generalFont).Width > availableWidth)
                    {
                        if (isWriteSum)
                        {
                            AddKeyValue(incrementString, item.ExtendedPrice.ToString("N"));
                            isWriteSum = false;
                        }
                        else
                        {
                            AddText(STRING_SPACE + incrementString);
                        }

                        // The token that overflowed starts the next chunk, followed by a space.
                        line = "";
                        line += text + " ";
                        incrementString = line;
                    }
                    else
                    {
                        incrementString = line;
                    }
                    index++;
                }

                // Leftover text is drawn as an indented row if the price has already been printed.
                // If no chunk overflowed, the price is still pending, so the remaining text goes
                // out with it as one key/value row.
                if (!string.IsNullOrWhiteSpace(incrementString) && !isWriteSum)
                    AddText(STRING_SPACE + incrementString);
                else
                    AddKeyValue(incrementString, item.ExtendedPrice.ToString("N"));

            }
            else
            {
                AddKeyValue(linePrint, item.ExtendedPrice.ToString("N"));
            }

            // Only toppings and comments follow here; unlike AddItemLine, no extra gap is added.
            addTopping_Comment(item);

            return this;
        }


        /// <summary>
        /// Draws the image in the middle half of the paper, scaled to keep its aspect ratio, using
        /// integer arithmetic. For example, width 189 and a 400 by 200 logo give 200*189/400 = 94,
        /// then /2 = 47. The box sits at x 47 and is 94 wide and 47 tall. A null image draws
        /// nothing and leaves the cursor where it is.
        /// </summary>
        public GenerateGraphic AddPicture(Image logo)
        {
            int height = 0;
            if (logo != null)
            {
                // generate logo
                height = logo.Height * _width / logo.Width / 2;
                Rectangle logoRectangle = new Rectangle(_width / 4, _currentPosition, _width / 2, height);
                _g.DrawImage(logo, logoRectangle);
            }

            _currentPosition += height;

            return this;
        }

        /// <summary>
        /// Toppings and comments are each drawn as an italic row indented with a dash, wrapped by
        /// CheckForLongText. skipComment suppresses only the comment.
        /// </summary>
        private void addTopping_Comment(ReceiptItem item, bool skipComment = false)
        {
            // string comment
            if (!string.IsNullOrEmpty(item.ToppingList))
            {
                CheckForLongText("       - " + item.ToppingList, null, STRING_SPACE, AddCommentItalic);
            }

            if (!string.IsNullOrEmpty(item.Comments) && !skipComment)
            {
                // long text for comment
                CheckForLongText("       - " + item.Comments, null, STRING_SPACE, AddCommentItalic);
            }
        }

        /// <summary>
        /// Splits text wider than the paper into equal pieces by character count, not by word. The
        /// number of pieces is the width ratio rounded up, and the leftover characters go to the
        /// last piece. For example, a measured width of 400 against 189 gives 3 pieces, so 50
        /// characters split as 16, 16 and 18. Pieces after the first get the given indent, and
        /// every piece is passed to the callback with a null format and font.
        /// </summary>
        private void CheckForLongText(string textToInsert, Font font, string stringSpaceNextLine, Func<string, StringFormat,Font, GenerateGraphic> addCommentItalic)
        {
            if (font == null)
                font = _generalFont;

            float measureLineLength = _g.MeasureString(textToInsert, font).Width;

            if (measureLineLength > _width)
            {

                var printsQty = Math.Ceiling(measureLineLength / _width);

                var totalLen = textToInsert.Length;

                var lenEachPrints = (int)(totalLen / printsQty);
                var remainder = (int)(totalLen % printsQty);

                var index = 0;
                for(int i=1; i<=printsQty; i++)
                {
                    if(i == printsQty)
                    {
                        lenEachPrints += remainder;
                    }
                    var printTempStr = textToInsert.Substring(index, lenEachPrints);
                    if (i == 1)
                    {
                        addCommentItalic(printTempStr, null, null);
                    }
                    else
                    {
                        addCommentItalic(stringSpaceNextLine + printTempStr, null, null);
                    }
                    index += lenEachPrints;
                }
            }
            else
            {
                addCommentItalic(textToInsert, null, null);
            }
        }

        /// <summary>
        /// Adds a 5-unit gap after an item that had toppings or comments.
        /// </summary>
        private void addSpaceIfTopping_Comment(ReceiptItem item)
        {
            // add space if have topping or comment per product
            if (!string.IsNullOrEmpty(item.ToppingList) || !string.IsNullOrEmpty(item.Comments))
            {
                MovePosition(5);
            }
        }

        /// <summary>
        /// Pads the quantity text with trailing spaces to 5 characters, or to 6 once the text is 3
        /// or more characters long; longer text is left as is. For example, 2 gives 2 plus four
        /// spaces, 9.12 gives 9.12 plus two, and 10.123 is unchanged. Zero becomes a blank padded
        /// to five spaces. The number is formatted with the current culture.
        /// </summary>
        private string convertQtyTo6Chars(double number)
        {
            var stringNum = number.ToString();
            if (number == 0)
            {
                stringNum = " ";
            }


            var counted = 5;

            var lenNumber = stringNum.Count();
            if (lenNumber >= 3)
            {
                counted++;
            }

            while (lenNumber < counted)
            {
                //add space for not enough 6 char
                stringNum += " "; // add space
                lenNumber++; // add count;
            }
            return stringNum;
        }

        /// <summary>
        /// Moves the cursor down by whole line steps.
        /// </summary>
        public GenerateGraphic NewLine(int line = 1)
        {
            _currentPosition += _spaceAfterLine * line;
            return this;
        }

        public GenerateGraphic MovePosition(int point = 1)
        {
            _currentPosition += point;
            return this;
        }



        /// <summary>
        /// Moves the cursor up by line steps, so the next draw lands over earlier rows.
        /// </summary>
        public GenerateGraphic BackwardLine(int line = 1)
        {
            _currentPosition -= _spaceAfterLine * line;
            return this;
        }

        /// <summary>
        /// Draws text in 48-point bold at about one quarter opacity, rotated 45 degrees
        /// counterclockwise about the center of the area from the top down to the current cursor.
        /// It should therefore be called after the content it covers. The layout rectangle is
        /// centered on the translated origin. The cursor is not moved.
        /// </summary>
        public GenerateGraphic Watermark(string text)
        {
            int midWidth = _currentPosition;

            // Create a semi-transparent drawing brush
            Brush brush = new SolidBrush(Color.FromArgb(64, Color.Black));

            // Create a new font
            Font font = new Font(_generalFont.FontFamily, 48, FontStyle.Bold);

            // Create the size to contain the string
            RectangleF rectangle = new RectangleF(-midWidth / 2, -_width / 2, midWidth, _width);

            // Move the draw point to the center of the page
            _g.TranslateTransform(_width / 2, midWidth / 2);

            // Rotate the drawing matric for drawing the string in 45 degree counter clockwise
            _g.RotateTransform(-45);

            // Create a string format for drawing string in center
            StringFormat format = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center,
                Trimming = StringTrimming.None
            };

            // Draw the string on the page
            _g.DrawString(text, font, brush, rectangle, format);
            font.Dispose();
            brush.Dispose();

            // Reset the drawing matric to the origin
            _g.ResetTransform();

            return this;

        }

        public GenerateGraphic Logo()
        {
            return this;
        }

        /// <summary>
        /// Leaves two blank line steps.
        /// </summary>
        public GenerateGraphic EndSection()
        {
            _currentPosition += _spaceAfterLine * 2;
            return this;
        }

        /// <summary>
        /// Leaves five blank line steps, then draws a dotted rule, which advances the cursor by
        /// about one more step.
        /// </summary>
        public GenerateGraphic Endpaper()
        {
            _currentPosition += _spaceAfterLine * 5;
            DrawDotLine();
            return this;
        }

        /// <summary>
        /// A rule takes one row: half a step above it and half below. With an odd step such as 17,
        /// the integer halves of 8 move the cursor 16 in total.
        /// </summary>
        public GenerateGraphic DrawLine()
        {
            _currentPosition += _spaceAfterLine / 2;
            _g.DrawLine(Pens.Black, new Point(0, _currentPosition), new Point(_width, _currentPosition));
            _currentPosition += _spaceAfterLine / 2;
            return this;
        }


        /// <summary>
        /// Custom dash pattern of 8 on and 8 off, in multiples of the pen width.
        /// </summary>
        public GenerateGraphic DrawDashLine()
        {
            _currentPosition += _spaceAfterLine / 2;

            Pen drawPen = new Pen(Brushes.Black, 1);

            // Draw line to screen.
            drawPen.DashStyle = DashStyle.Custom;

            // Create an array of floating point values.
            float[] dashValues = { 8, 8 };

            // Set the dash pattern on a pen.
            drawPen.DashPattern = dashValues;

            _g.DrawLine(drawPen, new Point(0, _currentPosition), new Point(_width, _currentPosition));
            drawPen.Dispose();
            _currentPosition += _spaceAfterLine / 2;
            return this;
        }

        public GenerateGraphic DrawDotLine()
        {
            _currentPosition += _spaceAfterLine / 2;
            Pen drawPen = new Pen(Brushes.Black, 1);
            //solid, dot, dash, dashDot, dashDotDot
            drawPen.DashStyle = DashStyle.Dot;

            _g.DrawLine(drawPen, new Point(0, _currentPosition), new Point(_width, _currentPosition));
            drawPen.Dispose();
            _currentPosition += _spaceAfterLine / 2;
            return this;
        }



        /// <summary>
        /// Two 1-unit rules 2 units apart, drawn 4 and 6 units below the half-step mark, within
        /// about one row height.
        /// </summary>
        public GenerateGraphic DrawDoubleLine()
        {
            _currentPosition += _spaceAfterLine / 2;
            _g.DrawLine(Pens.Black, new Point(0, _currentPosition + 4), new Point(_width, _currentPosition + 4));
            _g.DrawLine(Pens.Black, new Point(0, _currentPosition + 6), new Point(_width, _currentPosition + 6));
            _currentPosition += _spaceAfterLine / 2;
            return this;
        }

        /// <summary>
        /// Runs each NameValue in list order as a command. A name that matches no handled command
        /// is printed as a key/value row, with the name as the key. A SetFontSize value that does
        /// not convert to an integer falls back to size 8. Font changes apply to every later entry,
        /// and SetFontDefault switches back to the settings fonts.
        /// </summary>
        public GenerateGraphic ConvertNameValues(List<NameValue> values)
        {
            try
            {
                values.ForEach(line =>
                {
                    switch (line.Name)
                    {
                        case PRINT_TITLE:
                            AddTitle(line.Value);
                            break;
                        case PRINT_COMMENT:
                            AddCommentItalic(line.Value);
                            break;
                        case LINE_FEED:
                            NewLine();
                            break;
                        case PRINT_LINE:
                            DrawLine();
                            break;
                        case PRINT_DOUBLE_LINE:
                            DrawDoubleLine();
                            break;
                        case PRINT_DOTTED_LINE:
                            DrawDotLine();
                            break;
                        case SET_FONT_SIZE:
                            try
                            {
                                SetFontSize(Convert.ToInt32(line.Value));
                            }
                            catch (Exception)
                            {
                                SetFontSize(8);
                            }
                            break;
                        case SET_FONT_DEFAULT:
                            SetDefaultFonts();
                            break;
                        case PRINT_TEXT_LINE:
                            AddText(line.Value);
                            break;
                        default:
                            AddKeyValue(line.Name, line.Value);
                            break;
                    }
                });

                return this;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Keeps a reference to the current general font for restoreFont, so this must be called
        /// before restoreFont reads it.
        /// </summary>
        public void snapshotFont()
        {
            _snapshotFont = _generalFont;
        }

        /// <summary>
        /// Rebuilds the saved font through FontSet and SetFontSize, so the line step is recomputed
        /// as well.
        /// </summary>
        public void restoreFont()
        {
            var fontSet = new FontSet
            {
                FontFamily = _snapshotFont.FontFamily.Name,
                FontSize = _snapshotFont.Size,
                FontStyle = _snapshotFont.Style
            };

            SetFontSize(fontSet, _snapshotFont.Bold);
        }
    }
    public class OptionsText
    {
        public string FontFamily { get; set; }
        public string FontSize { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
    }
}
