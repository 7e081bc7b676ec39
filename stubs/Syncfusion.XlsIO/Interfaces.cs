// Stand-in for Syncfusion.XlsIO: the types the program's controllers name, with the members they call
// (the properties they only set are set-only here).
using System.IO;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIO
{
    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        Workbooks Workbooks { get; }
    }

    public interface IWorkbook
    {
        Worksheets Worksheets { get; }
        void SaveAs(Stream stream);
    }

    public interface IWorksheet
    {
        IRange Range { get; }
        Pictures Pictures { get; }
        PageSetup PageSetup { get; }
        bool IsGridLinesVisible { set; }
    }

    public interface IRange
    {
        IRange this[string address] { get; }
        string Text { set; }
        double Number { set; }
        string Formula { set; }
        System.DateTime DateTime { set; }
        bool Boolean { set; }
        double ColumnWidth { set; }
        double RowHeight { set; }
        CellStyle CellStyle { get; }
        void Merge();
    }

    public interface IPictureShape
    {
        int Height { set; }
        int Width { set; }
        int Top { set; }
        int Left { set; }
    }
}
