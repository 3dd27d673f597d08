// The start: does the SmartView viewer's part for screen DO1 with the stand-in in stubs/, and no more.
// dotnet run --project example -- "<header text>" <true|false> [screen tag expression]
using System;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Tag;
using SmartView.CustomLogic;

ScreenTagItem.RuntimeTags["Title"] = args.Length > 0 ? args[0] : "Pump 1";
ScreenTagItem.RuntimeTags["Running"] = args.Length > 1 && bool.Parse(args[1]);

var image = new ScriptGraphicObject("Image1");
var document = new GDocument(new GWindow(), new ScriptGraphicObject("Rectangle1"), new ScriptGraphicObject("Label1"), image);
var screen = new DO1 { Document = document };
screen.RegisterOnScreenTagChanged(name => Console.WriteLine($"screen tag {name} bound to {screen.getScreenTag(name)._Name}"));
screen.setScreenTag("Header", new ScriptTagWrapper("Tags/Title"));
screen.setScreenTag("Value", new ScriptTagWrapper("Tags/Running"));

screen.Startup(document);
// Only the service names are recorded here, so this lists what Startup asked of the runtime; the
// tests expect the single entry "Startup".
Console.WriteLine($"services asked of the runtime: {string.Join(", ", RunServiceClientHelper.Requested)}");
Console.WriteLine($"text 002: {screen.Func____2a5d97c0_14d8_408b_a0fe_c008da3f97d7(screen.GetScreenTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7())}");
Console.WriteLine($"text 004: {Text004()}");
// The tests expect each MouseUp on Image1 to flip the Running runtime tag, so text 004 on the next
// line shows the opposite of the value printed before.
screen.Image1_MouseUp(image);
Console.WriteLine($"clicked Image1, text 004: {Text004()}");
if (args.Length > 2)
{
    // An unknown screen tag or member gives null, printed as "(no value)"; the tests use forms
    // such as "#Header" and "Value.Member".
    Console.WriteLine($"{args[2]} = {screen.getScreenTagValue(args[2]) ?? "(no value)"}");
}
screen.Dispose();
Console.WriteLine($"Image1 released: {image.IsDisposed}");

// A local function, so the reads before and after the click go through the same pair of calls.
object Text004() => screen.Func____c36a1fc4_8bdd_4193_b264_c8d031be0a7b(screen.GetScreenTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b());
