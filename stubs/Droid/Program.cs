// Stand-in for launching the app on a phone: runs the app and reads touches and keys from standard
// input, one command a line, printing the screen after each:
//   tap <AutomationId or text>        type <field> <text>      pick <picker> <item>     toggle <switch>
//   answer <alert button>             back (hardware back)     menu (opens the flyout)
//   link appesocial://…|esocial://…   web <url> (the web view goes there)
//   cancel (closes the browser)       quit
// "name #N" picks the Nth of several things with the same name.
using System;

namespace eSocial.Droid
{
    public static class Program
    {
        public static int Main()
        {
            using (var telefone = new Telefone())
            {
                Console.WriteLine(telefone.Iniciar());
                string linha;
                while (!telefone.Encerrado && (linha = Console.ReadLine()) != null)
                {
                    if (linha.Trim().Length == 0)
                        continue;
                    if (Console.IsInputRedirected)
                        Console.WriteLine("> " + linha);
                    try
                    {
                        Console.WriteLine(telefone.Executar(linha));
                    }
                    catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is UriFormatException)
                    {
                        Console.WriteLine("error: " + e.Message + "\n");
                    }
                }
                return telefone.Tela().Contains("phone: app crashed") ? 1 : 0;
            }
        }
    }
}
