// Stand-in for Novacode DocX, which no registry serves: the members Fatturo's printing calls, writing real
// .docx files through DocumentFormat.OpenXml. Sizes given in pixels (cell widths, row heights, pictures)
// are taken at 96 dpi: 15 twips or 9525 EMU a pixel.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public class DocX
    {
        private readonly MemoryStream stream;
        private readonly WordprocessingDocument document;
        private readonly List<Table> tables = new List<Table>();

        private DocX(MemoryStream stream)
        {
            this.stream = stream;
            document = WordprocessingDocument.Open(stream, true);
        }

        internal MainDocumentPart MainPart
        {
            get { return document.MainDocumentPart; }
        }

        private W.Body Body
        {
            get { return document.MainDocumentPart.Document.Body; }
        }

        /// <summary>Opens a copy of the file in memory: the file itself is never written.</summary>
        public static DocX Load(string filename)
        {
            MemoryStream stream = new MemoryStream();
            using (FileStream file = File.OpenRead(filename))
            {
                file.CopyTo(stream);
            }
            return new DocX(stream);
        }

        public List<Table> Tables
        {
            get { return tables; }
        }

        public List<Paragraph> Paragraphs
        {
            get { return Body.Elements<W.Paragraph>().Select(p => new Paragraph(p)).ToList(); }
        }

        public Table AddTable(int rowCount, int columnCount)
        {
            return new Table(rowCount, columnCount);
        }

        /// <summary>
        /// Appends the table at the end of the body, before the section properties, followed by an
        /// empty paragraph: tables with nothing between them would be read as one table.
        /// </summary>
        public Table InsertTable(Table table)
        {
            W.SectionProperties section = Body.GetFirstChild<W.SectionProperties>();
            foreach (DocumentFormat.OpenXml.OpenXmlElement element in new DocumentFormat.OpenXml.OpenXmlElement[] { table.Element, new W.Paragraph() })
            {
                if (section != null)
                {
                    Body.InsertBefore(element, section);
                }
                else
                {
                    Body.Append(element);
                }
            }
            return table;
        }

        public Image AddImage(string filename)
        {
            return new Image(this, filename);
        }

        /// <summary>Writes the document to the file. The document is closed afterwards.</summary>
        public void SaveAs(string filename)
        {
            document.Dispose();
            File.WriteAllBytes(filename, stream.ToArray());
        }
    }

    public class Image
    {
        private readonly DocX document;
        private readonly string relationshipId;

        internal Image(DocX document, string filename)
        {
            this.document = document;
            string extension = Path.GetExtension(filename).ToLowerInvariant();
            PartTypeInfo type = extension == ".png" ? ImagePartType.Png : extension == ".gif" ? ImagePartType.Gif : ImagePartType.Jpeg;
            ImagePart part = document.MainPart.AddImagePart(type);
            using (FileStream file = File.OpenRead(filename))
            {
                part.FeedData(file);
            }
            relationshipId = document.MainPart.GetIdOfPart(part);
        }

        public Picture CreatePicture(int height, int width)
        {
            return new Picture(relationshipId, height, width);
        }
    }
}
