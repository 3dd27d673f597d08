/*
 * Checks DO1 through its public members, one fresh screen per test, over a GWindow and objects
 * named Rectangle1, Label1 and Image1. Header is bound to the Title runtime tag and Value to
 * Running. The runtime tag table, the requested-service list and DO1's window field are static, so
 * the constructor resets the two tag entries and the Startup test clears the list first.
 */
using System.Collections.Generic;
using System.Reflection;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Tag;
using SmartView.CustomLogic;
using Xunit;

// One class: DO1's window, the tag table and the runtime's service list are shared by every screen.
public class DO1Tests
{
    readonly ScriptGraphicObject rectangle = new ScriptGraphicObject("Rectangle1");
    readonly ScriptGraphicObject label = new ScriptGraphicObject("Label1");
    readonly ScriptGraphicObject image = new ScriptGraphicObject("Image1");
    readonly ScriptTagWrapper title = new ScriptTagWrapper("Tags/Title");
    readonly ScriptTagWrapper running = new ScriptTagWrapper("Tags/Running");
    readonly DO1 screen;

    public DO1Tests()
    {
        // The toggle and expression tests write to this shared static table, so both entries are
        // reset for every test.
        ScreenTagItem.RuntimeTags["Title"] = "Pump 1";
        ScreenTagItem.RuntimeTags["Running"] = false;
        screen = new DO1 { Document = new GDocument(new GWindow(), rectangle, label, image) };
        screen.setScreenTag("Header", title);
        screen.setScreenTag("Value", running);
    }

    /// <summary>
    /// The field is static, hence GetValue(null); every DO1 instance shares it.
    /// </summary>
    static object Window() =>
        typeof(DO1).GetField("m_oWindow", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    [Fact]
    public void StartupAsksTheRuntimeForTheStartupService()
    {
        // Startup is passed null, so the test expects the request not to depend on the document
        // argument.
        RunServiceClientHelper.Requested.Clear();
        screen.Startup(null);
        Assert.Equal(new[] { "Startup" }, RunServiceClientHelper.Requested);
    }

    [Fact]
    public void BindingATagFiresChangingBeforeAndChangedAfterInAnyLetterCase()
    {
        var seen = new List<string>();
        screen.RegisterOnScreenTagChanging(name => seen.Add("changing " + screen.getScreenTag(name)._Name));
        screen.RegisterOnScreenTagChanged(name => seen.Add("changed " + screen.getScreenTag(name)._Name));
        var other = new ScriptTagWrapper("Tags/Other");
        // The names "header" and "HEADER" must match "Header". The changing handler must still see
        // Tags/Title and the changed handler Tags/Other, so changing fires before the swap and
        // changed after it.
        screen.setScreenTag("header", other);
        Assert.Same(other, screen.getScreenTag("HEADER"));
        Assert.Equal(new[] { "changing Tags/Title", "changed Tags/Other" }, seen);
    }

    [Fact]
    public void SameTagAgainOrUnknownNameChangesNothing()
    {
        int calls = 0;
        screen.RegisterOnScreenTagChanged(_ => calls++);
        // The test expects a new wrapper with the same path to count as the same tag: the first
        // wrapper stays bound and nothing fires. An unknown name is ignored, not added.
        screen.setScreenTag("Value", new ScriptTagWrapper("Tags/Running"));
        screen.setScreenTag("Nope", new ScriptTagWrapper("Tags/Other"));
        Assert.Equal(0, calls);
        Assert.Same(running, screen.getScreenTag("Value"));
        Assert.Null(screen.getScreenTag("Nope"));
    }

    [Fact]
    public void HandlerRegisteredTwiceIsCalledOnceAndNotAfterUnregistering()
    {
        int changing = 0, changed = 0;
        ScreenTagChangingHandler onChanging = _ => changing++;
        ScreenTagChangedHandler onChanged = _ => changed++;
        // The test expects a repeated registration to add nothing. The first change then raises
        // each handler once, and after unregistering the change back to running raises neither,
        // giving (1, 1).
        screen.RegisterOnScreenTagChanging(onChanging);
        screen.RegisterOnScreenTagChanging(onChanging);
        screen.RegisterOnScreenTagChanged(onChanged);
        screen.RegisterOnScreenTagChanged(onChanged);
        screen.setScreenTag("Value", new ScriptTagWrapper("Tags/Other"));
        screen.UnregisterOnScreenTagChanging(onChanging);
        screen.UnregisterOnScreenTagChanged(onChanged);
        screen.setScreenTag("Value", running);
        Assert.Equal((1, 1), (changing, changed));
    }

    [Fact]
    public void ScreenTagExpressionsReadTheRuntimeValue()
    {
        // The test expects "Value.Member" to read the entry named by the bound tag's last path
        // segment, a dot and the member. "#Header" reads the tag itself; an unknown tag or member
        // gives null.
        ScreenTagItem.RuntimeTags["Running.Member"] = 7;
        Assert.Equal("Pump 1", screen.getScreenTagValue("#Header"));
        Assert.Equal(7, screen.getScreenTagValue("Value.Member"));
        Assert.Null(screen.getScreenTagValue("#Nope"));
        Assert.Null(screen.getScreenTagValue("Value.Nope"));
    }

    [Fact]
    public void DynamicTextsShowTheirTagsAndNameWhatTheyFollow()
    {
        Assert.Equal("Pump 1", screen.Func____2a5d97c0_14d8_408b_a0fe_c008da3f97d7(screen.GetTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()));
        Assert.Equal(false, screen.Func____c36a1fc4_8bdd_4193_b264_c8d031be0a7b(screen.GetTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b()));
        Assert.Same(title, Assert.Single(screen.GetScreenTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()));
        Assert.Same(running, Assert.Single(screen.GetScreenTagsd073fd19_733c_4bec_950a_0ee2b6805d78()));
        Assert.Same(running, Assert.Single(screen.GetScreenTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b()));
        // This suffix follows a screen tag, yet its GetTags list is empty.
        Assert.Empty(screen.GetTagsd073fd19_733c_4bec_950a_0ee2b6805d78());
    }

    [Fact]
    public void ClickingImage1TogglesTheValueTag()
    {
        // The constructor starts Running at false, so two clicks must give true and then false
        // again.
        screen.Image1_MouseUp(image);
        Assert.Equal(true, ScreenTagItem.RuntimeTags["Running"]);
        screen.Image1_MouseUp(image);
        Assert.Equal(false, ScreenTagItem.RuntimeTags["Running"]);
    }

    [Fact]
    public void DisposeReleasesTheObjectsAndTheWindow()
    {
        // The window is expected to be set without Startup being called, and to be null again
        // after Dispose.
        Assert.NotNull(Window());
        screen.Dispose();
        Assert.True(rectangle.IsDisposed && label.IsDisposed && image.IsDisposed);
        Assert.Null(Window());
    }

    [Fact]
    public void DisposeSkipsObjectsTheScreenDoesNotHold()
    {
        // Only Image1 exists in this document, so the lookups for Rectangle1 and Label1 return
        // null. Dispose must pass over them and still release lone.
        var lone = new ScriptGraphicObject("Image1");
        new DO1 { Document = new GDocument(new GWindow(), lone) }.Dispose();
        Assert.True(lone.IsDisposed);
    }
}
