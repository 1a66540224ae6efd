// Stand-in for Novacode DocX, which no registry serves: a picture is an inline drawing of an image part.
using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public class Picture
    {
        private const long EmuPerPixel = 9525;
        private static uint lastId;
        private readonly string relationshipId;
        private readonly long width;
        private readonly long height;

        /// <summary>
        /// Size is set once here, in pixels at 9525 EMU each (100 px gives 952500); DocX's own
        /// Picture also has Width and Height that can be changed afterwards.
        /// </summary>
        internal Picture(string relationshipId, int height, int width)
        {
            this.relationshipId = relationshipId;
            this.height = height * EmuPerPixel;
            this.width = width * EmuPerPixel;
        }

        internal W.Run CreateRun()
        {
            uint id = ++lastId;
            string name = "Picture " + id;
            return new W.Run(new W.Drawing(
                new DW.Inline(
                    new DW.Extent { Cx = width, Cy = height },
                    new DW.DocProperties { Id = id, Name = name },
                    new A.Graphic(new A.GraphicData(
                        new PIC.Picture(
                            new PIC.NonVisualPictureProperties(
                                new PIC.NonVisualDrawingProperties { Id = id, Name = name },
                                new PIC.NonVisualPictureDrawingProperties()),
                            new PIC.BlipFill(
                                new A.Blip { Embed = relationshipId },
                                new A.Stretch(new A.FillRectangle())),
                            new PIC.ShapeProperties(
                                new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = width, Cy = height }),
                                new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
                    { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
                {
                    DistanceFromTop = 0U,
                    DistanceFromBottom = 0U,
                    DistanceFromLeft = 0U,
                    DistanceFromRight = 0U
                }));
        }
    }
}
