// Stand-in for the SmartView viewer and runtime server that load DO1, not the product:
// only the members that DO1, the example and the tests call, written from those calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kernel { }
namespace Kernel.Alarm { }
namespace Kernel.AppClient.Input { }
namespace Kernel.Archive { }
namespace Kernel.Diagnostics.Return { }
namespace Kernel.Licensing { }
namespace Kernel.Noise { }
namespace Kernel.Web { }
namespace Kernel.Objects { }
namespace Graphics.Objects.Styles.FillStyle { }
namespace Graphics.Objects.Styles.StrokeStyle.LineCap { }
namespace Graphics.Objects.Styles.StrokeStyle.LineJoin { }
namespace Graphics.Objects.Styles.StrokeStyle.DashStyle { }

namespace Kernel.Logic
{
    public interface IDocumentLogic { }
    public interface ILogicalUnit { }
}

namespace Graphics
{
    public interface IGWindow
    {
        double Width { get; set; }
        double Height { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        string Title { get; set; }
        void Maximize();
        void Minimize();
        void Restore();
        void Close();
        void Print(string title);
    }

    public interface IGDocumentWrapper
    {
        IGWindow getWindow();
        object getScriptGraphicObjectByName(string name);
    }

    public class GWindow : IGWindow
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public string Title { get; set; }
        public string State { get; private set; } = "Normal";
        public void Maximize() { State = "Maximized"; }
        public void Minimize() { State = "Minimized"; }
        public void Restore() { State = "Normal"; }
        public void Close() { State = "Closed"; }
        public void Print(string title) { } // no printer here
    }

    /// <summary>The screen as the viewer hands it to its logic: its window and its named graphic objects.</summary>
    public class GDocument : IGDocumentWrapper, Kernel.Logic.ILogicalUnit
    {
        readonly IGWindow m_Window;
        readonly Dictionary<string, Objects.ScriptObjects.ScriptGraphicObject> m_Objects;

        public GDocument(IGWindow window, params Objects.ScriptObjects.ScriptGraphicObject[] objects)
        {
            m_Window = window;
            m_Objects = objects.ToDictionary(o => o.Name);
        }

        public IGWindow getWindow() { return m_Window; }
        public object getScriptGraphicObjectByName(string name) { return m_Objects.GetValueOrDefault(name); }
    }
}

namespace Graphics.Objects.ScriptObjects
{
    public interface IRectangle : IDisposable { }
    public interface ILabel : IDisposable { }
    public interface IBitmap : IDisposable { }

    public class ScriptGraphicObject : IRectangle, ILabel, IBitmap, Kernel.Logic.ILogicalUnit
    {
        public ScriptGraphicObject(string name) { Name = name; }
        public string Name { get; }
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }
}

namespace Kernel.Tag
{
    public delegate void ScreenTagChangingHandler(string screenTag);
    public delegate void ScreenTagChangedHandler(string screenTag);

    public interface ITagProperty
    {
        string _Name { get; }
    }

    public static class ScreenTagItem
    {
        /// <summary>The runtime's tag table; a member such as "Motor.Speed" is an entry of its own.</summary>
        public static readonly Dictionary<string, object> RuntimeTags = new Dictionary<string, object>();

        public static object NormalizeRuntimeCall(string tagName) { return RuntimeTags[tagName]; }
    }

    /// <summary>A screen tag bound to a runtime tag path such as "Tags/Running".</summary>
    public class ScriptTagWrapper : ITagProperty
    {
        public static readonly ScriptTagWrapper Default = new ScriptTagWrapper(null);

        public ScriptTagWrapper(string name) { _Name = name; }
        public string _Name { get; }

        public object Value
        {
            get { return ScreenTagItem.NormalizeRuntimeCall(TagName); }
            set { ScreenTagItem.RuntimeTags[TagName] = value; }
        }

        string TagName { get { return _Name.Split('/').Last(); } }

        /// <summary>The property the viewer watches to refresh what shows this tag.</summary>
        public ITagProperty GetSubscribedProperty(int index) { return this; }
    }
}

namespace Kernel.AppClient
{
    public static class RunServiceClientHelper
    {
        /// <summary>The services asked of the runtime server, which runs them.</summary>
        public static readonly List<string> Requested = new List<string>();

        public static void RunServiceClient(string service) { Requested.Add(service); }
    }
}
