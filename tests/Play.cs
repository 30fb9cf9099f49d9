using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A start of the player on its own data folder, driven command by command as a user would.</summary>
sealed class Play : IDisposable
{
	readonly Feed feed = new Feed();
	readonly StringWriter output = new StringWriter();
	readonly Thread thread;
	int read;
	public readonly string Data;

	public Play(string data = null, params string[] options)
	{
		Data = data ?? Directory.CreateTempSubdirectory("play").FullName;
		var args = new[] { "--data", Data }.Concat(options).ToArray();
		thread = new Thread(() => { Program.Run(args, feed, output); feed.Idle.Release(); });
		thread.Start();
		feed.Idle.Wait();
	}

	/// <summary>Runs the commands; returns what the player printed meanwhile.</summary>
	public string Do(string commands)
	{
		feed.Batches.Add(commands.Split('\n'));
		if (!feed.Idle.Wait(TimeSpan.FromSeconds(120))) throw new TimeoutException(commands);
		var all = output.ToString();
		var text = all.Substring(read);
		read = all.Length;
		return text;
	}

	/// <summary>The value that `inspect` printed for Component.field.</summary>
	public string Field(string name, string field) =>
		Regex.Match(Do("inspect " + name), "^  " + Regex.Escape(field) + " = (.*)$", RegexOptions.Multiline).Groups[1].Value.TrimEnd('\r');

	public void Dispose()
	{
		feed.Batches.Add(null);
		thread.Join();
	}

	/// <summary>The editor on a built-in tile, its tutorial skipped.</summary>
	public static Play Editor(int tile = 2, params string[] options)
	{
		var p = new Play(null, options);
		p.Do("wait 5\ntap MenuSlots/" + tile + "\nwait 1\ntap skipButton\nwait 3");
		return p;
	}

	/// <summary>The dump lines of the cubes.</summary>
	public string[] Cubes() => Do("dump tag:Cube").Split('\n').Where(l => l.Contains("[Cube]")).ToArray();

	/// <summary>The three numbers that a dump line prints after a word such as "pos" or "scale".</summary>
	public static float[] Numbers(string dump, string after) =>
		Regex.Match(dump, Regex.Escape(after) + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)").Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();

	/// <summary>The centre, in pixels, of where a dump line says the object shows.</summary>
	public static UnityEngine.Vector3 ScreenCentre(string dump)
	{
		var r = Regex.Match(dump, @"screen \(x:([-\d]+), y:([-\d]+), w:(\d+), h:(\d+)\)").Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
		return new UnityEngine.Vector3(r[0] + r[2] / 2, r[1] + r[3] / 2, 0);
	}

	/// <summary>A data folder where slot 2 was opened, the tutorial skipped, the build saved to slot 8 and Menu tapped.</summary>
	public static string Saved(params string[] options)
	{
		using var p = Editor(2, options);
		p.Do("tap SaveButton\nwait 6\ntap MenuButton\nwait 1");
		return p.Data;
	}

	sealed class Feed : TextReader
	{
		public readonly BlockingCollection<string[]> Batches = new BlockingCollection<string[]>();
		public readonly SemaphoreSlim Idle = new SemaphoreSlim(0);
		string[] batch = new string[0];
		int next;

		public override string ReadLine()
		{
			if (next == batch.Length)
			{
				if (Batches.Count == 0) Idle.Release();
				batch = Batches.Take();
				next = 0;
				if (batch == null) return null;
			}
			return batch[next++];
		}
	}
}
