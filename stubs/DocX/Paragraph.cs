// Stand-in for Novacode DocX, which no registry serves: text is appended to the end of the paragraph, "\n"
// becomes a line break, and null or "" add nothing.
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
    public class Paragraph
    {
        private readonly W.Paragraph element;

        internal Paragraph(W.Paragraph element)
        {
            this.element = element;
        }

        public Alignment Alignment
        {
            set
            {
                if (element.ParagraphProperties == null)
                {
                    element.ParagraphProperties = new W.ParagraphProperties();
                }
                element.ParagraphProperties.Justification = new W.Justification
                {
                    Val = value == Alignment.left ? W.JustificationValues.Left
                        : value == Alignment.right ? W.JustificationValues.Right
                        : value == Alignment.center ? W.JustificationValues.Center
                        : W.JustificationValues.Both
                };
            }
        }

        public void InsertText(string value)
        {
            InsertText(value, false, null);
        }

        public void InsertText(string value, bool trackChanges)
        {
            InsertText(value, trackChanges, null);
        }

        /// <summary>
        /// trackChanges is ignored here and the text always goes in as a plain run; DocX itself
        /// wraps text inserted with trackChanges true in a tracked insertion.
        /// </summary>
        public void InsertText(string value, bool trackChanges, Formatting formatting)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            W.Run run = new W.Run();
            if (formatting != null)
            {
                run.RunProperties = formatting.Create();
            }
            string[] lines = value.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    run.Append(new W.Break());
                }
                run.Append(new W.Text(lines[i]) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve });
            }
            element.Append(run);
        }

        /// <summary>Puts the picture before the run at the given index (0: at the start).</summary>
        public void InsertPicture(Picture picture, int index)
        {
            // In this stub the index counts runs, and an index past the last run appends the
            // picture; DocX counts characters of the paragraph text.
            W.Run run = picture.CreateRun();
            W.Run[] runs = System.Linq.Enumerable.ToArray(element.Elements<W.Run>());
            if (index < runs.Length)
            {
                element.InsertBefore(run, runs[index]);
            }
            else
            {
                element.Append(run);
            }
        }
    }

    public class Formatting
    {
        public bool Bold { get; set; }

        /// <summary>Font size in points.</summary>
        public double? Size { get; set; }

        internal W.RunProperties Create()
        {
            W.RunProperties properties = new W.RunProperties();
            if (Bold)
            {
                properties.Bold = new W.Bold();
            }
            if (Size.HasValue)
            {
                properties.FontSize = new W.FontSize { Val = ((int)(Size.Value * 2)).ToString() };
            }
            return properties;
        }
    }
}
