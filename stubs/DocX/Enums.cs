// Stand-in for Novacode DocX, which no registry serves: the enumerations Fatturo's printing names.
namespace Novacode
{
    public enum Alignment { left, center, right, both }

    public enum TableDesign { TableNormal, TableGrid }

    public enum BorderStyle { Tcbs_none, Tcbs_single }

    public enum TableBorderType { Top, Bottom, Left, Right, InsideH, InsideV }

    public enum TableCellBorderType { Bottom }

    public enum AutoFit { Contents, Window }
}
