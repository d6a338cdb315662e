/*
 * Reads a serial port name from a config file in the local application data TEMP folder, opens
 * that port at 9600 baud, 8 data bits, no parity and one stop bit, and writes a single command
 * string chosen from the command-line arguments. The string is either a literal "O#", the raw
 * 32-character argument, or the contents of an effect file from the same folder. Every write opens
 * and closes the port around it, and any exception from opening or writing is swallowed. Argument
 * combinations that match no branch, or more than two arguments, send nothing.
 */
using System;
using System.IO.Ports;
using System.IO;

namespace ConsoleApp1
{
    class Program
    {
        /// <summary>
        /// Holds PortConfig.txt, PrinterEffect.txt and RingEffect.txt, joined with a backslash
        /// separator.
        /// </summary>
        public static string FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\TEMP";
        public static string INSTRUCTION;
        public static string param1;
        public static string LocalPath = AppDomain.CurrentDomain.BaseDirectory;
        static void Main(string[] args)
        {
            // PortConfig.txt must exist before any argument is looked at, since it is read here
            // outside every try block and a failure ends the program.
            SerialPort port = new SerialPort(File.ReadAllText(FolderPath + @"\PortConfig.txt").Trim(), 9600, Parity.None, 8, StopBits.One);
            // No arguments sends the same "O#" as the "O" and "session_end" commands.
            if (args.Length == 0)
            {
                try
                {
                    port.Open();
                    port.Write("O#");
                    port.Close();
                }
                catch(Exception e)
                {

                }
            } else if(args.Length == 1)
            {
                INSTRUCTION = args[0];
                // Checked before the named commands, so any 32-character argument is sent
                // unchanged; the named commands are all shorter and cannot collide.
                if (INSTRUCTION.Length == 32) //INSTRUCTION is custom sequence of 32 length
                {
                    try
                    {
                        port.Open();
                        port.Write(INSTRUCTION);
                        port.Close();
                    }
                    catch(Exception e)
                    {

                    }
                }
                else if (INSTRUCTION == "O")
                {
                    try
                    {
                        port.Open();
                        port.Write("O#");
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
                else if (INSTRUCTION == "P")
                {
                    try
                    {
                        port.Open();
                        // The file is sent verbatim without the Trim used for the port name, so a
                        // trailing newline in it is transmitted too.
                        port.Write(File.ReadAllText(FolderPath + @"\PrinterEffect.txt"));
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
                else if (INSTRUCTION == "R")
                {
                    try
                    {
                        port.Open();
                        port.Write(File.ReadAllText(FolderPath + @"\RingEffect.txt"));
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
                else if (INSTRUCTION == "sharing_screen")
                {
                    try
                    {
                        port.Open();
                        // Screen sharing reuses the printer effect file rather than a file of its
                        // own.
                        port.Write(File.ReadAllText(FolderPath + @"\PrinterEffect.txt"));
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
                else if (INSTRUCTION == "session_end")
                {
                    try
                    {
                        port.Open();
                        port.Write("O#");
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
            } else if(args.Length == 2) {
                INSTRUCTION = args[0];
                param1 = args[1];
                // The second argument is not checked here, so "countdown_start x" sends the ring
                // effect for any x.
                if (INSTRUCTION == "countdown_start")
                {
                    try
                    {
                        port.Open();
                        port.Write(File.ReadAllText(FolderPath + @"\RingEffect.txt"));
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
                else if(INSTRUCTION == "countdown" & param1 == "100")
                {
                    try
                    {
                        port.Open();
                        port.Write("O#");
                        port.Close();
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
        }
    }
}
