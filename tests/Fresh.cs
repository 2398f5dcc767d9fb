using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace Tests
{
	/// <summary>
	/// A new install in a clean copy of the program: its own load context (so the game's static managers
	/// start empty), its own save file, the start's scene table and typed commands; answers the console output.
	/// </summary>
	public sealed class Fresh : AssemblyLoadContext
	{
		Fresh() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			bool own = name.Name == "Game" || name.Name == "Stubs" || name.Name == "Example";
			return own && File.Exists(file) ? LoadFromAssemblyPath(file) : null;
		}

		/// <summary>Starts at Title and runs the commands; the save is kept in prefsFile.</summary>
		public static string Session(string prefsFile, params string[] commands)
		{
			Fresh context = new Fresh();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			string oldPrefs = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsFile);
			Console.SetOut(output);
			try
			{
				Assembly example = context.Load(new AssemblyName("Example"));
				Type commandsType = example.GetType("Example.Commands");
				example.GetType("Example.Scenes").GetMethod("Start").Invoke(null, null);
				MethodInfo run = commandsType.GetMethod("Run");
				run.Invoke(null, new object[] { "wait 0.1", true });
				foreach (string c in commands)
				{
					output.WriteLine("> " + c);
					run.Invoke(null, new object[] { c, true });
				}
			}
			finally
			{
				Console.SetOut(console);
				Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", oldPrefs);
				context.Unload();
			}
			return output.ToString();
		}

		public static string NewSave()
		{
			string file = Path.Combine(Path.GetTempPath(), "game-fresh-" + Guid.NewGuid().ToString("N") + ".json");
			File.Delete(file);
			return file;
		}
	}
}
