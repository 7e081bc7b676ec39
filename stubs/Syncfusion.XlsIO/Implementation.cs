// Stand-in for Syncfusion.XlsIO: the working classes behind its types. Each hands its work on to
// ClosedXML, so that SaveAs writes a real .xlsx holding what the program put in it. The properties
// that the program only sets are set-only.
using System;
using System.IO;
using ClosedXML.Excel;
using ClosedXML.Excel.Drawings;

namespace Syncfusion.XlsIO
{
    public class ExcelEngine : IDisposable
    {
        public IApplication Excel { get; } = new Implementation.Application();

        /// <summary>
        /// Dispose does nothing in this stub, while Syncfusion's ExcelEngine releases the engine
        /// and its workbooks when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace Syncfusion.XlsIO.Implementation
{
    public class Application : IApplication
    {
        /// <summary>
        /// DefaultVersion is stored but never read here. ClosedXML saves every workbook as .xlsx
        /// whatever the value, while in Syncfusion it sets the format of new workbooks.
        /// </summary>
        public ExcelVersion DefaultVersion { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        // A new workbook with the given number of empty sheets.
        public IWorkbook Create(int sheets)
        {
            var workbook = new XLWorkbook();
            for (int i = 1; i <= sheets; i++)
            {
                workbook.AddWorksheet("Sheet" + i);
            }
            return new Workbook(workbook);
        }
    }

    public class Workbook : IWorkbook
    {
        private readonly XLWorkbook _workbook;

        public Workbook(XLWorkbook workbook)
        {
            _workbook = workbook;
            Worksheets = new Worksheets(workbook);
        }

        public Worksheets Worksheets { get; }

        // Saved through a buffer of its own: ClosedXML keeps the stream of a first save and reads it again
        // on the next, which would move the caller's stream.
        public void SaveAs(Stream stream)
        {
            var buffer = new MemoryStream();
            _workbook.SaveAs(buffer);
            buffer.WriteTo(stream);
        }
    }

    public class Worksheets
    {
        private readonly XLWorkbook _workbook;

        public Worksheets(XLWorkbook workbook) => _workbook = workbook;

        public IWorksheet this[int index] => new Worksheet(_workbook.Worksheet(index + 1));

        public IWorksheet Create(string name) => new Worksheet(_workbook.AddWorksheet(name));
    }

    public class Worksheet : IWorksheet
    {
        private readonly IXLWorksheet _sheet;

        public Worksheet(IXLWorksheet sheet)
        {
            _sheet = sheet;
            Range = new Range(sheet, sheet.Range("A1"));
            Pictures = new Pictures(sheet);
            PageSetup = new PageSetup(sheet);
        }

        public IRange Range { get; }
        public Pictures Pictures { get; }
        public PageSetup PageSetup { get; }
        public bool IsGridLinesVisible { set => _sheet.ShowGridLines = value; }
    }

    public class Range : IRange
    {
        private readonly IXLWorksheet _sheet;
        private readonly IXLRange _range;

        public Range(IXLWorksheet sheet, IXLRange range)
        {
            _sheet = sheet;
            _range = range;
            CellStyle = new CellStyle(range.Style);
        }

        // Addresses such as "A4: C18" are taken with their spaces left out.
        public IRange this[string address] => new Range(_sheet, _sheet.Range(address.Replace(" ", "")));

        public string Text { set => _range.Value = value; }
        public double Number { set => _range.Value = value; }
        public string Formula
        {
            set
            {
                foreach (var cell in _range.Cells())
                {
                    cell.FormulaA1 = value;
                }
            }
        }
        public DateTime DateTime { set => _range.Value = value; }
        public bool Boolean { set => _range.Value = value; }
        public CellStyle CellStyle { get; }

        public double ColumnWidth
        {
            set => _sheet.Columns(_range.RangeAddress.FirstAddress.ColumnNumber, _range.RangeAddress.LastAddress.ColumnNumber).Width = value;
        }

        public double RowHeight
        {
            set => _sheet.Rows(_range.RangeAddress.FirstAddress.RowNumber, _range.RangeAddress.LastAddress.RowNumber).Height = value;
        }

        public void Merge() => _range.Merge();
    }

    public class CellStyle
    {
        private readonly IXLStyle _style;

        public CellStyle(IXLStyle style)
        {
            _style = style;
            Borders = new Borders(style.Border);
            Font = new Font(style.Font);
        }

        public Borders Borders { get; }
        public Font Font { get; }
        public Syncfusion.Drawing.Color Color { set => _style.Fill.BackgroundColor = XLColor.FromArgb(value.R, value.G, value.B); }
        public bool WrapText { set => _style.Alignment.WrapText = value; }

        public ExcelHAlign HorizontalAlignment
        {
            set => _style.Alignment.Horizontal = value switch
            {
                ExcelHAlign.HAlignLeft => XLAlignmentHorizontalValues.Left,
                ExcelHAlign.HAlignCenter => XLAlignmentHorizontalValues.Center,
                ExcelHAlign.HAlignRight => XLAlignmentHorizontalValues.Right,
                _ => XLAlignmentHorizontalValues.Justify
            };
        }

        public ExcelVAlign VerticalAlignment
        {
            set => _style.Alignment.Vertical = value switch
            {
                ExcelVAlign.VAlignTop => XLAlignmentVerticalValues.Top,
                ExcelVAlign.VAlignCenter => XLAlignmentVerticalValues.Center,
                ExcelVAlign.VAlignBottom => XLAlignmentVerticalValues.Bottom,
                _ => XLAlignmentVerticalValues.Justify
            };
        }
    }

    public class Borders
    {
        private readonly IXLBorder _border;

        public Borders(IXLBorder border) => _border = border;

        public Border this[ExcelBordersIndex index] => new Border(_border, index);
    }

    public class Border
    {
        private readonly IXLBorder _border;
        private readonly ExcelBordersIndex _index;

        public Border(IXLBorder border, ExcelBordersIndex index)
        {
            _border = border;
            _index = index;
        }

        // Black is the only colour the program gives a border.
        public ExcelKnownColors Color
        {
            // The value given is ignored and the edge is always made black, while Syncfusion's
            // border takes the colour passed.
            set
            {
                switch (_index)
                {
                    case ExcelBordersIndex.EdgeLeft: _border.LeftBorderColor = XLColor.Black; break;
                    case ExcelBordersIndex.EdgeTop: _border.TopBorderColor = XLColor.Black; break;
                    case ExcelBordersIndex.EdgeBottom: _border.BottomBorderColor = XLColor.Black; break;
                    default: _border.RightBorderColor = XLColor.Black; break;
                }
            }
        }

        public ExcelLineStyle LineStyle
        {
            set
            {
                var style = value == ExcelLineStyle.Medium ? XLBorderStyleValues.Medium : XLBorderStyleValues.Thin;
                switch (_index)
                {
                    case ExcelBordersIndex.EdgeLeft: _border.LeftBorder = style; break;
                    case ExcelBordersIndex.EdgeTop: _border.TopBorder = style; break;
                    case ExcelBordersIndex.EdgeBottom: _border.BottomBorder = style; break;
                    default: _border.RightBorder = style; break;
                }
            }
        }
    }

    public class Font
    {
        private readonly IXLFont _font;

        public Font(IXLFont font) => _font = font;

        public Syncfusion.Drawing.Color RGBColor { set => _font.FontColor = XLColor.FromArgb(value.R, value.G, value.B); }
        public double Size { set => _font.FontSize = value; }
        public bool Bold { set => _font.Bold = value; }
        public bool Italic { set => _font.Italic = value; }
        public string FontName { set => _font.FontName = value; }
    }

    public class Pictures
    {
        private readonly IXLWorksheet _sheet;

        public Pictures(IXLWorksheet sheet) => _sheet = sheet;

        // Places the picture at the top left corner of the cell in the given row and column.
        public IPictureShape AddPicture(int row, int column, Stream image)
        {
            var picture = _sheet.AddPicture(image);
            picture.MoveTo(_sheet.Cell(row, column));
            return new PictureShape(picture);
        }
    }

    public class PictureShape : IPictureShape
    {
        private readonly IXLPicture _picture;

        public PictureShape(IXLPicture picture) => _picture = picture;

        public int Height { set => _picture.Height = value; }
        public int Width { set => _picture.Width = value; }
        // Top and Left place the picture at that many pixels from the sheet's top left corner.
        public int Top
        {
            set
            {
                _picture.Placement = XLPicturePlacement.FreeFloating;
                _picture.Top = value;
            }
        }

        public int Left
        {
            set
            {
                _picture.Placement = XLPicturePlacement.FreeFloating;
                _picture.Left = value;
            }
        }
    }

    public class PageSetup
    {
        private readonly IXLWorksheet _sheet;

        public PageSetup(IXLWorksheet sheet) => _sheet = sheet;

        public string PrintArea
        {
            set
            {
                _sheet.PageSetup.PrintAreas.Clear();
                _sheet.PageSetup.PrintAreas.Add(value);
            }
        }
    }
}
