// Reads commands from standard input, one a line: wait S, tap X Y, drag X1 Y1 X2 Y2, tilt X Y Z, pause, resume,
// screen, quit. Options: --size WxH (default 720x1420), --offline, --data DIR.
using System;
using System.Globalization;
using System.Linq;
using Host;

int width = 720, height = 1420;
string data = null;
bool offline = false;
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--size":
            // The value after --size must look like WxH; a missing value or a missing 'x' throws
            // here instead of printing the usage line.
            var size = args[++i].Split('x');
            width = int.Parse(size[0]);
            height = int.Parse(size[1]);
            break;
        case "--offline":
            offline = true;
            break;
        case "--data":
            data = args[++i];
            break;
        default:
            Console.Error.WriteLine("usage: host [--size WxH] [--offline] [--data DIR] < commands");
            return 2;
    }
}

var phone = new Phone(width, height, data, offline);
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // A word that does not parse becomes NaN and still reaches Phone; a command with too few
    // numbers throws when n[k] is read.
    var n = words.Skip(1).Select(w => float.TryParse(w, CultureInfo.InvariantCulture, out var x) ? x : float.NaN).ToArray();
    switch (words[0])
    {
        case "wait": phone.Wait(n[0]); break;
        case "tap": phone.Tap(n[0], n[1]); break;
        case "drag": phone.Drag(n[0], n[1], n[2], n[3]); break;
        case "tilt": phone.Tilt(n[0], n[1], n[2]); break;
        case "pause": phone.Pause(); break;
        case "resume": phone.Resume(); break;
        case "screen": Console.Write(phone.Screen()); break;
        case "quit": phone.Quit(); return 0;
        default: Console.Error.WriteLine("unknown command: " + line); break;
    }
}
// End of input without a quit command still shuts the phone down.
phone.Quit();
return 0;
