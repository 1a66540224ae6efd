using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// Type-equivalent declaration of the COM base interface of IHTMLDocument2. Calls go through
    /// IDispatch, so no member needs to be declared here.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("626FC520-A41E-11CF-A731-00A0C9082637"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument
    {
    }
}
