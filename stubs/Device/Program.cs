// The device program: starts the app and runs the commands read from standard input, one a line, until "quit".
using System;

namespace Device
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string data = "device-data";
			for (int i = 0; i < args.Length - 1; i++)
				if (args[i] == "--data")
					data = args[i + 1];
			Phone phone = new Phone();
			Console.Write(phone.Start(data));
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
				if (line.Trim().Length > 0)
					Console.Write(phone.Run(line));
		}
	}
}
