using System; using System.IO.Ports;
class T { static void Main(string[] a) { var p = new SerialPort(a[0]); p.Open(); p.Write("hi"); Console.WriteLine("opened " + a[0]); p.Close(); } }
