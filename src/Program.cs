using System;
using System.Windows.Forms;

namespace MelveTro
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            try
            {
                // Any exception escaping the main form ends the program after showing only its
                // message.
                Application.Run(new FrmMain(args)); //Spouštíme formulář
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message); //výpis případné chyby do zařízení
            }
        }
    }
}
