// Stand-in for Syncfusion.XlsIO: only the enum values that the program's controllers use.
namespace Syncfusion.XlsIO
{
    public enum ExcelVersion { Excel2016 }

    public enum ExcelHAlign { HAlignLeft, HAlignCenter, HAlignRight, HAlignJustify }

    public enum ExcelVAlign { VAlignTop, VAlignCenter, VAlignBottom, VAlignJustify }

    public enum ExcelBordersIndex { EdgeLeft, EdgeTop, EdgeBottom, EdgeRight }

    public enum ExcelKnownColors { Black }

    public enum ExcelLineStyle { Thin, Medium }
}
