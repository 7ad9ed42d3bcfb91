// Stands in for the Android platform's Java.Lang and Java.IO bindings (plain .NET objects, no Java VM).
using System;
using System.IO;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		internal object Value;

		public Object() { }

		internal Object(object value) { Value = value; }

		/// <summary>
		/// Empty here; in Xamarin.Android it releases the Java peer reference.
		/// </summary>
		public void Dispose() { }

		public override string ToString() { return Value != null ? Value.ToString() : base.ToString(); }
	}

	public class Boolean : Object
	{
		public Boolean(bool value) : base(value) { }
	}

	public class Integer : Object
	{
		public Integer(int value) : base(value) { }

		public static explicit operator int(Integer i) { return (int)i.Value; }
	}

	public class Process : Object
	{
		public Stream InputStream { get; } = new MemoryStream();

		public void Destroy() { InputStream.Dispose(); }
	}

	public class Runtime : Object
	{
		public static Runtime GetRuntime() { return new Runtime(); }

		/// <summary>
		/// Starts nothing and returns a process with empty output, unlike Java, which runs the
		/// command.
		/// </summary>
		public Process Exec(string command) { return new Process(); }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { AbsolutePath = Path.GetFullPath(path); }

		public File(File parent, string child) : this(Path.Combine(parent.AbsolutePath, child)) { }

		public string AbsolutePath { get; }

		public bool Exists() { return System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath); }

		public bool Mkdirs() { return !Directory.Exists(AbsolutePath) && Directory.CreateDirectory(AbsolutePath).Exists; }
	}

	public class Reader : Java.Lang.Object
	{
		internal TextReader Inner;
	}

	public class InputStreamReader : Reader
	{
		public InputStreamReader(Stream stream) { Inner = new StreamReader(stream); }
	}

	public class BufferedReader : Reader
	{
		public BufferedReader(Reader reader) { Inner = reader.Inner; }

		public string ReadLine() { return Inner.ReadLine(); }

		public void Close() { Inner.Dispose(); }
	}

	public class IOException : System.Exception
	{
	}
}
