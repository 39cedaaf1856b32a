/*
 * Stores a DadosMock object as XML text in a single file, DadosMock.txt, through the injected
 * IDadosArquivos. One XmlSerializer is built in the constructor and reused both to read and to
 * write. RecuperaDadosMock reads the file only if it exists, parses it with StringParaDadosMock
 * and caches the result in _dadosMock. GravarDadosMock serializes an object and overwrites the
 * same file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using eSocialEmpregador.DadosLocais;
using ManipulandoXML;

namespace eSocialEmpregador.ArmazenamentoLocal
{

    public class ControleDadosMock  
    {
        static String nomeArquivoMock = "DadosMock.txt";

        private readonly IDadosArquivos _dadosArquivos;
        private readonly XmlSerializer serializer;
        /// <summary>
        /// Last result stored by RecuperaDadosMock. It is returned again when the file is later
        /// missing, and it becomes null when the file's content fails to parse.
        /// </summary>
        private DadosMock _dadosMock;

        public ControleDadosMock(IDadosArquivos dadosArquivos)
        {
            _dadosArquivos = dadosArquivos;
            serializer = new XmlSerializer(typeof(DadosMock));
        }

        public bool VerificaArquivoMockExiste()
        {
            return _dadosArquivos.FileExists(nomeArquivoMock);
        }

        public DadosMock StringParaDadosMock(String conteudoArquivo)
        {
            DadosMock dadosMock = null; 
            // Any deserialization error, such as malformed XML, is turned into null, so callers
            // check for null instead of catching.
            try
            {
                TextReader textReader = new StringReader(conteudoArquivo);
                dadosMock = (DadosMock)serializer.Deserialize(textReader); 
                
            }
            catch (Exception e)
            {
                return null;
            }
            return dadosMock;
        }

        /// <summary>
        /// If the file is absent, this returns whatever an earlier call cached, which is null on
        /// the first call. A failure while reading returns null and leaves the cache unchanged.
        /// </summary>
        public DadosMock RecuperaDadosMock()
        {
            try
            {
                if(_dadosArquivos.FileExists(nomeArquivoMock))
                {
                    String conteudoArquivo = _dadosArquivos.CarregarTextoDoArquivo(nomeArquivoMock);
                    _dadosMock = StringParaDadosMock(conteudoArquivo);
                }
                
            }
            catch (Exception e)
            {
                return null;
            }
            return _dadosMock;
        }

        public void GravarDadosMock(DadosMock dadosMock)
        {
            // Serialization happens in memory first, so the file is written only after it
            // succeeds. Errors from either step are not caught here.
            var textWriter = new StringWriter();
            serializer.Serialize(textWriter, dadosMock);
            var conteudoArquivo = textWriter.ToString();
            _dadosArquivos.SalvarArquivoTexto(nomeArquivoMock, conteudoArquivo);
        }
    }
}
