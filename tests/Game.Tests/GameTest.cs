// Test harness: starts the game the way Program.Main does (a fresh PlayerPrefs file for each test,
// the printed lines captured, a fixed random seed, ads ready) and types commands into it, plus a
// few readers of what the player sees: the last screen, the designed districts, the fences to tap.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    StringWriter output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + ".prefs");

    // xunit makes a new instance for every test: each starts with no saved progress.
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
        Advertisement.available = true;
        Advertisement.nextResult = ShowResult.Finished;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    // Starts the game as Program.Main does and types the commands; returns what it printed.
    protected string Run(string commands, string scene = null, int seed = 1)
    {
        output = new StringWriter();
        Engine.Output = output;
        UnityEngine.Random.InitState(seed);
        Program.Run(new StringReader(commands), scene);
        return output.ToString();
    }

    // Types more commands into the running game; returns what they printed.
    protected string Type(string commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n'))
        {
            Engine.Execute(line);
        }
        return output.ToString().Substring(from);
    }

    // Builds objects outside a run: an empty world on this test's prefs.
    protected void EmptyWorld()
    {
        output = new StringWriter();
        Engine.Output = output;
        Engine.Reset();
    }

    protected string Printed
    {
        get { return output.ToString(); }
    }

    // What each `screen` command printed, in order.
    protected static string[] Screens(string printed)
    {
        return printed.Split("> screen").Skip(1).ToArray();
    }

    protected static string LastScreen(string printed)
    {
        return Screens(printed).Last();
    }

    protected static string SceneName
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    // Progress as if the tutorial had been won and the levels up to `level` unlocked, that card selected.
    protected static void Progress(int level, int stars, int exp)
    {
        PlayerPrefs.SetInt("PlayerLevel", level);
        PlayerPrefs.SetInt("lastUnlockedLevel", level);
        PlayerPrefs.SetInt("lastLevelSelected", level);
        PlayerPrefs.SetInt("LC_0", 1);
        PlayerPrefs.SetInt("Stars", stars);
        PlayerPrefs.SetInt("EXP", exp);
    }

    // Waits until the generated level is built and uncovered; an opening popup is read and closed.
    protected void WaitForLevel()
    {
        for (int i = 0; i < 40 && !(RandomGrid.instance != null && RandomGrid.instance.loadingDone && !TransitionBlit.instance.cover.gameObject.activeSelf); i++)
        {
            Type("wait 1");
        }
        Type("wait 1");
        if (PopupBox.instance.active)
        {
            Type("click NextLine\nclick NextLine\nclick Ok\nclick Ok\nwait 0.5");
        }
    }

    // The districts RandomGrid designed (what HintSystem received).
    protected static List<Voter[]> Designed()
    {
        return (List<Voter[]>)Field(HintSystem.instance, "allEls");
    }

    protected static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    protected static bool Near(Voter a, Voter b)
    {
        return Math.Abs(a.xGridPos - b.xGridPos) + Math.Abs(a.yGridPos - b.yGridPos) == 1;
    }

    // A player's taps, one on each line between neighbours in different districts.
    protected static string Fences(List<Voter[]> districts)
    {
        List<string> taps = new List<string>();
        for (int i = 0; i < districts.Count; i++)
        {
            for (int j = i + 1; j < districts.Count; j++)
            {
                foreach (Voter a in districts[i])
                {
                    foreach (Voter b in districts[j].Where(b => Near(a, b)))
                    {
                        taps.Add(Tap((a.transform.position + b.transform.position) / 2f));
                    }
                }
            }
        }
        return string.Join("\n", taps);
    }

    // The lines around one district, each separating it from a neighbour outside it.
    protected static List<LineSegment> Border(Voter[] district)
    {
        List<Vector3> mids = new List<Vector3>();
        foreach (Voter a in district)
        {
            foreach (Voter b in UnityEngine.Object.FindObjectsOfType<Voter>().Where(b => Near(a, b) && !district.Contains(b)))
            {
                mids.Add((a.transform.position + b.transform.position) / 2f);
            }
        }
        return UnityEngine.Object.FindObjectsOfType<LineSegment>().Where(l => mids.Any(m => Vector3.Distance(m, l.transform.position) < 0.01f)).ToList();
    }

    protected static string Tap(Vector3 p)
    {
        return Drag(new[] { p, p });
    }

    // A drag through the given world points.
    protected static string Drag(IEnumerable<Vector3> points)
    {
        return "drag " + string.Join(" ", points.Select(p => p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture)));
    }

    // A popup's line as it will read once typed out (the part still hidden is in colour tags).
    protected static string PopupLine()
    {
        return System.Text.RegularExpressions.Regex.Replace(PopupBox.instance.text.text, "<[^>]*>", "");
    }

    // The first split of the voters into connected districts of `size` votes that `accept` takes.
    protected static List<Voter[]> Split(List<Voter> free, int size, Func<List<Voter[]>, bool> accept)
    {
        return Split(free, size, accept, new List<Voter[]>());
    }

    static List<Voter[]> Split(List<Voter> free, int size, Func<List<Voter[]>, bool> accept, List<Voter[]> done)
    {
        if (free.Count == 0)
        {
            return accept(done) ? done : null;
        }
        foreach (Voter[] d in Grow(new List<Voter> { free[0] }, free, size))
        {
            List<Voter[]> found = Split(free.Except(d).ToList(), size, accept, done.Append(d).ToList());
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static IEnumerable<Voter[]> Grow(List<Voter> d, List<Voter> free, int size)
    {
        int votes = d.Sum(v => v.myValue);
        if (votes >= size)
        {
            if (votes == size)
            {
                yield return d.ToArray();
            }
            yield break;
        }
        foreach (Voter n in free.Where(v => !d.Contains(v) && d.Any(u => Near(u, v))).ToList())
        {
            foreach (Voter[] r in Grow(d.Append(n).ToList(), free, size))
            {
                yield return r;
            }
        }
    }

    // The lines whose dots show a hint.
    protected static HashSet<LineSegment> Hinted()
    {
        return new HashSet<LineSegment>(UnityEngine.Object.FindObjectsOfType<LineSegment>().Where(l => l.dottedLine.material.name.StartsWith("hint")));
    }

    // Whether the voters hang together through neighbours.
    protected static bool Connected(List<Voter> voters)
    {
        List<Voter> reached = new List<Voter> { voters[0] };
        for (int i = 0; i < reached.Count; i++)
        {
            reached.AddRange(voters.Where(v => !reached.Contains(v) && Near(v, reached[i])));
        }
        return reached.Count == voters.Count;
    }

    // Fences one designed district off from the rest, which stays one region; returns its index.
    protected int FormOneDistrict()
    {
        List<Voter[]> districts = Designed();
        int k = Enumerable.Range(0, districts.Count).Last(i => Connected(districts.Where((d, j) => j != i).SelectMany(d => d).ToList()));
        Type(Fences(new List<Voter[]> { districts[k], districts.Where((d, j) => j != k).SelectMany(d => d).ToArray() }) + "\nwait 1");
        return k;
    }

    // Which party a district of the game's counting goes to: red unless blue has more votes.
    protected static GameController.Party Winner(Voter[] d)
    {
        int blue = d.Where(v => v.party == GameController.Party.Blue).Sum(v => v.myValue);
        return blue * 2 > d.Sum(v => v.myValue) ? GameController.Party.Blue : GameController.Party.Red;
    }
}
