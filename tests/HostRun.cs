using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the start program (host/) in its own process and working folder, as a user would, on a list
/// of commands; the scripts keep static state, so every run starts fresh.
/// </summary>
public class HostRun
{
	public string Dir { get; private set; }
	public string Output { get; private set; }
	public int ExitCode { get; private set; }

	public static HostRun Start(string commands, string mode = null, params string[] files)
	{
		var run = new HostRun { Dir = Path.Combine(Path.GetTempPath(), "vrmt-" + Guid.NewGuid().ToString("N")) };
		Directory.CreateDirectory(run.Dir);
		for (int i = 0; i + 1 < files.Length; i += 2)
			File.WriteAllText(Path.Combine(run.Dir, files[i]), files[i + 1]);
		File.WriteAllText(Path.Combine(run.Dir, "commands.txt"), commands);

		var info = new ProcessStartInfo("dotnet") { WorkingDirectory = run.Dir, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "VRMT.Host.dll"));
		if (mode != null)
		{
			info.ArgumentList.Add("--mode");
			info.ArgumentList.Add(mode);
		}
		info.ArgumentList.Add("commands.txt");
		using (Process p = Process.Start(info))
		{
			run.Output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			run.ExitCode = p.ExitCode;
		}
		return run;
	}

	public string Read(string file)
	{
		return File.ReadAllText(Path.Combine(Dir, file));
	}

	/// <summary>The printed lines that contain the text.</summary>
	public string[] Lines(string text)
	{
		return Output.Split('\n').Where(l => l.Contains(text)).ToArray();
	}

	public void Has(string text)
	{
		Assert.Contains(text, Output);
	}

	public void HasNot(string text)
	{
		Assert.DoesNotContain(text, Output);
	}
}
