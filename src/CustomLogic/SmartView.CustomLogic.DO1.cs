/*
 * Binds a view's window and three named graphic objects when Document is assigned, then serves the
 * view through two swappable screen tags, Header and Value. The view looks screen tags up by name
 * through setScreenTag and getScreenTag, and swapping in a tag with a different name raises a
 * changing event before the swap and a changed event after it. Generated functions read these tags
 * for dynamic text, and the image's mouse-up handler flips Value. The window reference is static,
 * so every instance shares it and it is cleared on Dispose. Startup hands off to a service-client
 * helper.
 */
using System;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Alarm;
using Kernel.AppClient;
using Kernel.AppClient.Input;
using Kernel.Archive;
using Kernel.Diagnostics;
using Kernel.Diagnostics.Return;
using Kernel.Licensing;
using Kernel.Logic;
using Kernel.Noise;
using Kernel.Tag;
using Kernel.Web;
using System.Linq;
using SmartView.CustomLogic;
using Graphics.Objects.Styles;
using Graphics.Objects.Styles.FillStyle;
using Graphics.Objects.Styles.StrokeStyle;
using Graphics.Objects.Styles.StrokeStyle.LineCap;
using Graphics.Objects.Styles.StrokeStyle.LineJoin;
using Graphics.Objects.Styles.StrokeStyle.DashStyle;
using Kernel.Objects;

namespace SmartView.CustomLogic
{
    public class DO1 : IDocumentLogic, IDisposable
    {
        #region Document object - default object to provide basic functionality

        /// <summary>
        /// Static, so one window is shared by every instance: the last Document assignment wins,
        /// and Dispose on any instance clears it for all of them.
        /// </summary>
        static IGWindow m_oWindow = null;
        static bool IsRunningWeb = false;

        public IGDocumentWrapper Document
        {
            set
            {
                // The setter (there is no getter) captures the window and casts each named object;
                // a found object of another type makes its cast throw InvalidCastException.
                m_oWindow = value.getWindow();
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
            }
        }
        static IGWindow Window { get { return m_oWindow; } }
        /// <summary>
        /// These static window helpers dereference m_oWindow directly, so calling any of them
        /// before Document is set or after Dispose throws NullReferenceException.
        /// </summary>
        static double Width
        {
            get { return m_oWindow.Width; }
            set { m_oWindow.Width = value; }
        }
        static double Height
        {
            get { return m_oWindow.Height; }
            set { m_oWindow.Height = value; }
        }
        static double Left
        {
            get { return m_oWindow.Left; }
            set { m_oWindow.Left = value; }
        }
        static double Top
        {
            get { return m_oWindow.Top; }
            set { m_oWindow.Top = value; }
        }
        static string Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
        }

        static void Maximize()
        {
            m_oWindow.Maximize();
        }
        static void Minimize()
        {
            m_oWindow.Minimize();
        }
        static void Restore()
        {
            m_oWindow.Restore();
        }
        static void Close()
        {
            m_oWindow.Close();
        }
        static void Print(string title)
        {
            m_oWindow.Print(title);
        }
        #endregion Document

        #region Graphic Objects
        // objects
        IRectangle m_Rectangle1 = null;
        IRectangle Rectangle1 { get { return m_Rectangle1; } }
        ILabel m_Label1 = null;
        ILabel Label1 { get { return m_Label1; } }
        IBitmap m_Image1 = null;
        IBitmap Image1 { get { return m_Image1; } }
        #endregion

        #region screen tags
        /// <summary>
        /// Starting from ScriptTagWrapper.Default means Header and Value are never null until a
        /// caller assigns null.
        /// </summary>
        private ScriptTagWrapper m_Header = ScriptTagWrapper.Default;
        private ScriptTagWrapper Header
        {
            get { return m_Header; }
            set
            {
                // Tags are compared only by _Name, so assigning another wrapper with the same name
                // is ignored and raises no events. Changing fires before the field is replaced, so
                // its handlers still see the old tag. A null value throws here.
                if (m_Header._Name != value._Name)
                {
                    OnScreenTagChanging("Header");
                    m_Header = value;
                    OnScreenTagChanged("Header");
                }
            }
        }

        private ScriptTagWrapper m_Value = ScriptTagWrapper.Default;
        private ScriptTagWrapper Value
        {
            get { return m_Value; }
            set
            {
                if (m_Value._Name != value._Name)
                {
                    OnScreenTagChanging("Value");
                    m_Value = value;
                    OnScreenTagChanged("Value");
                }
            }
        }

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Upper-casing makes "value", "Value" and "VALUE" all match; unknown names are
            // silently ignored, and a null varName throws.
            switch (varName.ToUpper())
            {
                case "HEADER":
                    {
                        Header = tag;
                        return;
                    }
                case "VALUE":
                    {
                        Value = tag;
                        return;
                    }
            }
        }
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "HEADER":
                    {
                        return Header;
                    }
                case "VALUE":
                    {
                        return Value;
                    }
            }
            // Unknown names give null, which getScreenTagValue relies on failing into its catch.
            return null;
        }

        /// <summary>
        /// Resolves a screen-tag expression to a runtime value. Example: "#Header.Status.Bit" with
        /// Header named "A/B" splits into ["#Header","Status","Bit"], drops '#', looks up Header,
        /// keeps the last '/' segment "B", and rebuilds "B.Status.Bit" for NormalizeRuntimeCall.
        /// </summary>
        public Object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // split dot separated names, eg. 'My_POU.Status.Bit'
                string[] splittedNames = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    splittedNames = screenTagExpr.Split('.');
                }
                // get tag from var-name
                string screenTagString = getScreenTag(splittedNames[0].Replace("#", ""))._Name.Split('/').Last();

                // append dot seperated var members
                if (splittedNames.Length > 1)
                {
                    // Members are re-joined starting from index 1 because index 0 was replaced by
                    // the resolved tag name.
                    for (int x = 1; x < splittedNames.Length; x++)
                    {
                        screenTagString += "." + splittedNames[x];
                    }
                }

                // return the value
                return ScreenTagItem.NormalizeRuntimeCall(screenTagString);
            }
            catch
            {
                // Any failure here gives null rather than an exception, including an unknown var
                // name or a null expression.
                return null;
            }
        }


        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removing any existing copy first means one method-and-target pair ends up subscribed
        /// once, however often it is registered.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                this.ScreenTagChanging += handler;
            }
            else
            {
                UnregisterOnScreenTagChanging(handler);
                this.ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a snapshot array, so unsubscribing inside the loop
                // does not disturb the iteration. Matching on Method and Target also catches a
                // separately created delegate that wraps the same method on the same object.
                foreach (var d in ScreenTagChanging.GetInvocationList())
                {
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanging(string screenTag)
        {
            ScreenTagChanging?.Invoke(screenTag);
        }

        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same once-only registration as RegisterOnScreenTagChanging, applied to the changed
        /// event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                this.ScreenTagChanged += handler;
            }
            else
            {
                UnregisterOnScreenTagChanged(handler);
                this.ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (var d in ScreenTagChanged.GetInvocationList())
                {
                    // Same Method-and-Target matching as the changing event, so equivalent
                    // delegate instances are removed too.
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            ScreenTagChanged?.Invoke(screenTag);
        }

        #endregion

        #region DisposeGraphicObject()
        /// <summary>
        /// Dispose all graphic objects to release memory on view exit.
        /// </summary>
        public void Dispose()
        {
            // Only the three graphic objects are disposed; screen tags and event subscriptions are
            // left as they are.
            if (Rectangle1 != null) { Rectangle1.Dispose(); }
            if (Label1 != null) { Label1.Dispose(); }
            if (Image1 != null) { Image1.Dispose(); }

            // Because the field is static, this also clears the window for every other instance.
            m_oWindow = null;
        }
        #endregion

        #region Dynamic Graphic Object_@_Text Tag Object_002
        /// <summary>
        /// Gives the text object the current Header value; the parameter is not read.
        /// </summary>
        public Object Func____2a5d97c0_14d8_408b_a0fe_c008da3f97d7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
return Header.Value;
        }
        /// <summary>
        /// No direct tags; the only dependency is reported by GetScreenTags below.
        /// </summary>
        public ITagProperty[] GetTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()
        {
            ITagProperty[] tags = new ITagProperty[1];
            // Takes the property at index 0 from Header's subscribed properties as the sole entry.
            tags[0] = Header.GetSubscribedProperty(0);
            return tags;
        }
        #endregion
        #region Mouse up event @ Image object_@_Expression
        public void Image1_MouseUp(ILogicalUnit sender)
        {
// Flips Value's boolean. A value that is not a boxed bool throws InvalidCastException, and null
// throws NullReferenceException; neither is caught here.
Value.Value = !(bool)Value.Value;
        }
        #endregion

        #region Dynamic Text Var_@_Expression XXXXX Text Tag 003
        public ITagProperty[] GetTagsd073fd19_733c_4bec_950a_0ee2b6805d78()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsd073fd19_733c_4bec_950a_0ee2b6805d78()
        {
            ITagProperty[] tags = new ITagProperty[1];
// Unlike the Header and Value versions without a try, a failure here is swallowed, so the returned
// array still has one slot but holds null.
try { tags[0] = Value.GetSubscribedProperty(0); } catch (Exception) { }
            return tags;
        }
        #endregion
        #region Dynamic_Text Tag Object_004
        public Object Func____c36a1fc4_8bdd_4193_b264_c8d031be0a7b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
// Gives the text object the current Value; the parameter is not read.
return Value.Value;
        }
        public ITagProperty[] GetTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b()
        {
            ITagProperty[] tags = new ITagProperty[1];
            // Same single-entry dependency as for Header, without a try, so a failure here
            // propagates to the caller.
            tags[0] = Value.GetSubscribedProperty(0);
            return tags;
        }
        #endregion
        #region Startup Event handler
        /// <summary>
        /// Called on view startup.
        /// </summary>
        /// <param name="sender">The view object.</param>
        public void Startup(ILogicalUnit sender)
        {
// The "Startup" key is passed to the shared helper, which does all of the startup work.
RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion

    }
}
