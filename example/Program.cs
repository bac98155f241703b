// The start: builds the game's scene and plays it from typed commands, printing the screen after each.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each simulated frame lasts 1/60 s, so "wait 1.5" runs 90 frames.
    /// </summary>
    const float FrameTime = 1f / 60;

    public static void Main()
    {
        Scene.Build();
        // One frame runs every Start and sets which sprites are visible before the first screen is
        // printed; without it Screen would list no sprites.
        Engine.Frame(FrameTime);
        System.Console.Write(Screen());
        string line;
        // The loop ends when input ends and ReadLine gives null.
        while ((line = System.Console.ReadLine()) != null)
        {
            System.Console.Write(Command(line) ? Screen() : "commands: wait S, move X Y, press X Y, release X Y, start\n");
        }
    }

    // Plays one command; false when it is none.
    public static bool Command(string line)
    {
        // Numbers are read in invariant culture, so "2.5" parses on any system locale; a word that
        // does not parse becomes NaN and makes the whole command fail, as does an empty line.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        if (words.Length == 0 || numbers.Any(float.IsNaN)) return false;

        // The key joins the verb with the count of numbers, so "press 10 20" becomes "press 2"
        // while "move 1 2 3" becomes "move 3" and falls to default.
        switch (words[0] + " " + numbers.Length)
        {
            case "wait 1":
                // The frame count is truncated: "wait 0.01" gives 0 frames yet still returns true,
                // and a negative wait runs none.
                for (int frame = (int)(numbers[0] * 60); frame > 0; frame--)
                {
                    Engine.Frame(FrameTime);
                }
                return true;
            case "move 2":
                // Move keeps the button as it is, so a move between press and release drags.
                return Pointer(numbers, Input.mouseButton);
            case "press 2":
                return Pointer(numbers, true);
            case "release 2":
                return Pointer(numbers, false);
            case "start 0":
                // The start button's OnClick in the scene.
                WaveController waves = Object.FindObjectsOfType<WaveController>()[0];
                // If the button is already hidden, nothing happens, but the command still counts
                // as played.
                if (waves.startButton.activeInHierarchy)
                {
                    waves.startButton.SetActive(false);
                    waves.gameObject.SendMessage("StartNextWave");
                }
                return true;
            default:
                return false;
        }
    }

    static bool Pointer(float[] world, bool button)
    {
        // Input.mousePosition is in screen pixels, so the world point is converted first; with the
        // scene's camera one world unit is one pixel, so (0, 0) maps to (320, 180).
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(world[0], world[1]));
        Input.mouseButton = button;
        // The frame is what turns the new pointer into enter and exit messages and button down or
        // up edges, which compare against the button state from the frame before.
        Engine.Frame(FrameTime);
        return true;
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder($"--- time {Time.time:0.00}\n");
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            screen.Append($"{text.gameObject.name}: {text.text}\n");
        }
        // Visibility comes from the last frame, so a sprite moved since then is listed by where it
        // was judged last.
        foreach (SpriteRenderer renderer in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.isVisible))
        {
            Vector3 position = renderer.transform.position;
            Animator animator = renderer.GetComponent<Animator>();
            // Positions are rounded to whole units; the animator part appears only once some state
            // has been played.
            screen.Append($"{renderer.gameObject.name} ({position.x:0}, {position.y:0}) {renderer.sprite?.name}{(animator && animator.state != null ? " [" + animator.state + "]" : "")}\n");
        }
        foreach (ParticleSystem particles in Object.FindObjectsOfType<ParticleSystem>())
        {
            screen.Append($"particles {particles.gameObject.name} radius {particles.shape.radius}\n");
        }
        if (AudioSource.heard.Count > 0)
        {
            screen.Append("heard: " + string.Join(", ", AudioSource.heard) + "\n");
            // Clearing after printing means each screen lists only the sounds played since the
            // previous one.
            AudioSource.heard.Clear();
        }
        return screen.ToString();
    }
}
