// Stand-in for the documents the payroll web service generates (receipts, DAE, income statement,
// vacation and termination documents): plain PDFs written with PDFsharp and the DejaVu fonts.
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Servidor
{
    static class Pdf
    {
        const string PastaFontes = "/usr/share/fonts/truetype/dejavu";
        static readonly object Trava = new();

        class Fontes : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
            public byte[] GetFont(string faceName) => File.ReadAllBytes(Path.Combine(PastaFontes, faceName + ".ttf"));
        }

        /// <summary>A title, then one line per entry; a tab splits a line into a left text and a right-aligned value.
        /// With a code, draws it as an Interleaved 2 of 5 barcode at the end.</summary>
        public static byte[] Documento(string titulo, IEnumerable<string> linhas, string codigoBarras = null)
        {
            lock (Trava)
                GlobalFontSettings.FontResolver ??= new Fontes();
            var doc = new PdfDocument();
            doc.Info.Title = titulo;
            var pagina = doc.AddPage();
            var gfx = XGraphics.FromPdfPage(pagina);
            var fonte = new XFont("DejaVu Sans", 10, XFontStyleEx.Regular);
            gfx.DrawString(titulo, new XFont("DejaVu Sans", 14, XFontStyleEx.Bold), XBrushes.Black, 40, 60);
            double y = 90, largura = pagina.Width.Point - 80;
            foreach (var linha in linhas)
            {
                var partes = linha.Split('\t');
                gfx.DrawString(partes[0], fonte, XBrushes.Black, 40, y);
                if (partes.Length > 1)
                    gfx.DrawString(partes[1], fonte, XBrushes.Black, new XRect(40, y - 10, largura, 14), XStringFormats.TopRight);
                y += 16;
            }
            if (codigoBarras != null)
            {
                // Each digit: 5 elements, 2 wide (3 units) and 3 narrow (1 unit); pairs interleave bars and spaces.
                string[] padrao = { "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn" };
                var elementos = "nnnn";
                for (int i = 0; i + 1 < codigoBarras.Length; i += 2)
                    for (int k = 0; k < 5; k++)
                        elementos += $"{padrao[codigoBarras[i] - '0'][k]}{padrao[codigoBarras[i + 1] - '0'][k]}";
                elementos += "wnn";
                double x = 40;
                for (int k = 0; k < elementos.Length; k++)
                {
                    double w = elementos[k] == 'w' ? 2.4 : 0.8;
                    if (k % 2 == 0)
                        gfx.DrawRectangle(XBrushes.Black, x, y + 10, w, 40);
                    x += w;
                }
            }
            gfx.Dispose();
            using var saida = new MemoryStream();
            doc.Save(saida);
            return saida.ToArray();
        }
    }
}
