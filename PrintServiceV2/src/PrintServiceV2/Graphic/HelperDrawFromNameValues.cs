/*
 * Turns a list of NameValue pairs into drawing calls on a GenerateGraphic. All the work happens in
 * the constructor, so constructing the helper draws the list. Each Name picks an operation and its
 * Value is the argument. Names the switch does not know are printed as a key/value pair. After the
 * list, it can add a blank line and a rule.
 */
using System;
using System.Collections.Generic;
using PrintService.Model;

namespace PrintServiceV2.Graphic
{
    class HelperDrawFromNameValues
    {
        private GenerateGraphic _g;
        private List<NameValue> _listNameValues;
        private object customHeaders1;

        /// <summary>
        /// These names are matched exactly and case-sensitively by the string switch in RenderLine.
        /// </summary>
        private const string PRINT_TITLE = "PrintTitle";
        private const string PRINT_COMMENT = "PrintComment";
        private const string LINE_FEED = "LineFeed";
        private const string PRINT_LINE = "PrintLine";
        private const string PRINT_DOUBLE_LINE = "PrintDoubleLine";
        private const string PRINT_DOTTED_LINE = "PrintDottedLine";
        private const string PRINT_TEXT_LINE = "PrintTextLine";
        private const string PRINT_FULL_LINE = "PrintFullLine";
        private const string SET_FONT_DEFAULT = "SET_FONT_DEFAULT";
        private const string SET_FONT_SIZE = "SET_FONT_SIZE";
        private const string MOVE_POSITION = "MOVE_POSITION";

        /// <summary>
        /// Draws right away. For example, JobOrderServiceBase calls it with addSpace true so that
        /// each custom block ends with a blank line.
        /// </summary>
        public HelperDrawFromNameValues(GenerateGraphic graphic, List<NameValue> ListNameValues, bool addSpace = false, bool addLine = false)
        {
            _g = graphic;
            _listNameValues = ListNameValues
            ;
            // A null list draws nothing, not even the optional blank line or rule.
            if (_listNameValues == null)
            {
                return;
            }
            RenderLine();
            if (addSpace)
            {
                _g.NewLine();
            }

            if (addLine)
            {
                _g.DrawLine();
            }
        }

        private void EndSection()
        {
            _g.DrawLine();
        }

        /// <summary>
        /// Int32.Parse throws on null, non-numeric or out-of-range text. The error is written to
        /// the console and defaultInt is returned. For example, "12" gives 12, while "abc" gives 8
        /// for SET_FONT_SIZE and 0 for MOVE_POSITION.
        /// </summary>
        private int convertToInt (string stringInt, int defaultInt)
        {
            try
            {
                return Int32.Parse(stringInt);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return defaultInt;
            }
        }

        private void RenderLine()
        { 

            // Entries are applied in list order, so a SET_FONT_SIZE or SET_FONT_DEFAULT entry must
            // come before the lines it should affect.
            _listNameValues.ForEach(l =>
            {
                switch (l.Name)
                {
                    case PRINT_TITLE:
                        _g.AddTextCenter(l.Value);
                        break;

                    case PRINT_COMMENT:
                        _g.AddCommentItalic(l.Value);
                        break;

                    case LINE_FEED:
                        _g.NewLine();
                        break;


                    case PRINT_LINE:
                        _g.DrawLine();
                        break;

                    case PRINT_DOUBLE_LINE:
                        _g.DrawDoubleLine();
                        break;

                    case PRINT_DOTTED_LINE:
                        _g.DrawDotLine();
                        break;

                    case PRINT_TEXT_LINE:
                        _g.AddText(l.Value);
                        break;

                    // A Value that does not parse moves by 0.
                    case MOVE_POSITION:
                        _g.MovePosition(convertToInt(l.Value, 0));
                        break;
                    case SET_FONT_SIZE:
                        _g.SetFontSize(convertToInt(l.Value, 8));
                        break;

                    case SET_FONT_DEFAULT:
                        _g.SetDefaultFonts();
                        break;



                    // Any other name, for example Name "Total" with Value "12.00", becomes
                    // AddKeyValue("Total", "12.00").
                    default:
                        _g.AddKeyValue(l.Name, l.Value);
                        break;
                }
            });

        }

    }
}
