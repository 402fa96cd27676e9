/*
 * Wraps a native flash movie and the values and callbacks it exchanges with managed code.
 * FlashMovieHandle allocates its native movie and registers with FlashRoot when constructed; Run
 * plays a file to its end, RunInit opens one, RunOnce pumps it and RunEnd closes it.
 * RaiseSwfCallback hands a SwfCallbackEvent to PROC_SwfCallback subscribers, and its arguments are
 * SwfValue objects that read type and content through a native value pointer on every access.
 */
using System;
using System.Runtime.InteropServices;

namespace FENNEVEL
{
    /// <summary>
    /// Codes compared against Module1.GetValueType; any other code makes every is* property of
    /// SwfValue false.
    /// </summary>
    internal enum FLASH_VALUE_TYPE : uint
    {
        FVT_Undefined = 0,
        FVT_Null = 1,
        FVT_Bool = 2,
        FVT_NUMBER = 3,
        FVT_String = 4
    }

    public class SwfValue
    {
        /// <summary>
        /// The pointer is stored as given, with no null check, and this wrapper frees nothing.
        /// </summary>
        unsafe public SwfValue(DirectFlashValue* pValue)
        {
            m_pValue = pValue;
        }

        unsafe public uint GetType()
        {
            return Module1.GetValueType(m_pValue);
        }

        /// <summary>
        /// Each check queries the native type again instead of caching it.
        /// </summary>
        unsafe public bool isUndefined
        {
            get
            {
                return Module1.GetValueType(m_pValue) == (uint)FLASH_VALUE_TYPE.FVT_Undefined;
            }
        }
        unsafe public bool isNull
        {
            get
            {
                return Module1.GetValueType(m_pValue) == (uint)FLASH_VALUE_TYPE.FVT_Null;
            }
        }
        unsafe public bool isBool
        {
            get
            {
                return Module1.GetValueType(m_pValue) == (uint)FLASH_VALUE_TYPE.FVT_Bool;
            }
        }
        unsafe public bool isNumber
        {
            get
            {
                return Module1.GetValueType(m_pValue) == (uint)FLASH_VALUE_TYPE.FVT_NUMBER;
            }
        }
        unsafe public bool isString
        {
            get
            {
                return Module1.GetValueType(m_pValue) == (uint)FLASH_VALUE_TYPE.FVT_String;
            }
        }


        /// <summary>
        /// The readers below do not verify the type, so a mismatched read returns whatever the
        /// native getter yields.
        /// </summary>
        unsafe public bool boolValue
        {
            get
            {
                return Module1.GetValueBool(m_pValue);
            }
        }
        unsafe public double numberValue
        {
            get
            {
                return Module1.GetValueNumber(m_pValue);
            }
        }
        unsafe public string stringValue
        {
            get
            {
                // Copies the native text into a new managed string on every read.
                return new string(Module1.GetValueString(m_pValue));
            }
        }

        public void ReleaseValue()
        {
            GC.SuppressFinalize(this);
        }

        protected unsafe DirectFlashValue* m_pValue;
    }

    public class SwfCallbackEvent
    {
        unsafe public SwfCallbackEvent(FlashMovieHandle pMovie, string szMethodName, std.FlashArgumentList* arArgs)
        {
            m_pSwfHandle = pMovie;
            m_sMethodName = szMethodName;

            m_arArgs = new System.Collections.ArrayList();

            InitArgs(arArgs);
        }

        /// <summary>
        /// Leaves args empty; InitArgs can fill it later.
        /// </summary>
        public SwfCallbackEvent(FlashMovieHandle pMovie, string szMethodName)
        {
            m_pSwfHandle = pMovie;
            m_sMethodName = szMethodName;

            m_arArgs = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Appends, so calling it twice on one event duplicates the arguments; each SwfValue keeps
        /// the pointer GetArgument returned, and the count is re-read on each loop pass.
        /// </summary>
        unsafe public void InitArgs(std.FlashArgumentList* arArgs)
        {
            uint iArg;
            for (iArg = 0; iArg < Module1.GetArgumentCount(arArgs); ++iArg)
            {
                SwfValue value = new SwfValue(Module1.GetArgument(arArgs, iArg));
                m_arArgs.Add(value);
            }
        }

        public string methodName { get { return m_sMethodName; } }
        public System.Collections.ArrayList args { get { return m_arArgs; } }
        public FlashMovieHandle movieHandle { get { return m_pSwfHandle; } }

        public void ReleaseEvent()
        {
            GC.SuppressFinalize(this);
        }

        protected string m_sMethodName;
        protected System.Collections.ArrayList m_arArgs;
        protected FlashMovieHandle m_pSwfHandle;
    }

    public class FlashMovieHandle
    {
        public delegate bool __Delegate_PROC_SwfCallback(SwfCallbackEvent p0);

        /// <summary>
        /// Makes the native movie and registers this handle with the running FlashRoot, storing the
        /// id at offset 24 of the movie, where DispatchSwfCallback reads it.
        /// </summary>
        public unsafe FlashMovieHandle()
        {
            // GetInstance must already return a FlashRoot, since the next line registers through
            // it; registering also sets movieID on this handle before the id is written into the
            // movie.
            m_pMovie = Module1.ConstructFlashMovie((DirectFlashMovie*)Module1.@new(28u));
            *(int*)((nint)m_pMovie + 24) = (int)FlashRoot.GetInstance().RegisterMovie(this);
        }

        /// <summary>
        /// Plays the file to its end on the calling thread; 0 whether or not it opened.
        /// </summary>
        public unsafe int Run(string sSwfFile)
        {
            // The ANSI copy exists only for the native call and is freed in finally even if that
            // call throws.
            IntPtr szSwfFile = Marshal.StringToHGlobalAnsi(sSwfFile);
            try
            {
                return Module1.PlayMovieFile(m_pMovie, (sbyte*)szSwfFile);
            }
            finally
            {
                Marshal.FreeHGlobal(szSwfFile);
            }
        }

        /// <summary>
        /// Opens the file for the engine, which starts it after runTimerDelay; false when it did not
        /// open.
        /// </summary>
        public unsafe bool RunInit(string sSwfFile)
        {
            IntPtr szSwfFile = Marshal.StringToHGlobalAnsi(sSwfFile);
            try
            {
                return Module1.OpenMovie((DirectFlash*)m_pMovie, 0, null, (sbyte*)szSwfFile);
            }
            finally
            {
                Marshal.FreeHGlobal(szSwfFile);
            }
        }

        public unsafe bool RunOnce()
        {
            return Module1.PumpMovie((DirectFlash*)m_pMovie);
        }

        public unsafe void RunEnd()
        {
            DirectFlashMovie* pMovie;
            pMovie = m_pMovie;
            // Closing leaves m_pMovie set and the handle registered; FlashRoot._ShutdownMovies
            // calls this for each registered movie.
            if (pMovie != null)
            {
                Module1.CloseMovie((DirectFlash*)pMovie);
            }
        }

        public bool RaiseSwfCallback(SwfCallbackEvent e)
        {
            // Copying the event to a local keeps an unsubscribe between the test and the call from
            // nulling it; with several subscribers only the last one's result is returned, and
            // with none the result is false.
            __Delegate_PROC_SwfCallback handler = PROC_SwfCallback;
            return (null != handler && handler(e));
        }

        /// <summary>
        /// FlashRoot sets this to a new id on register and back to 0 on unregister.
        /// </summary>
        public uint movieID { get { return m_dwMovieID; } set { m_dwMovieID = value; } }
        /// <summary>
        /// The casts are unchecked, so setting -1 stores 4294967295.
        /// </summary>
        public unsafe int runTimerDelay { get { return (int)Module1.GetRunTimerDelay((DirectFlash*)m_pMovie); } set { Module1.SetRunTimerDelay((DirectFlash*)m_pMovie, (uint)value); } }
        public unsafe bool autoFitSize { set { Module1.SetAutoFitSize((DirectFlash*)m_pMovie, value); } }
        public unsafe bool supportDropFile { set { Module1.SetSupportDropFile((DirectFlash*)m_pMovie, value); } }
        /// <summary>
        /// ToInt32 throws OverflowException in a 64-bit process when the handle value exceeds the
        /// 32-bit range.
        /// </summary>
        public unsafe IntPtr wndToAttached { set { Module1.SetParentWindow((DirectFlash*)m_pMovie, (WindowHandle*)value.ToInt32()); } }
        public unsafe bool runFlashOnPaint { set { Module1.SetRunFlashOnPaint((DirectFlash*)m_pMovie, value); } }

        public unsafe DirectFlashMovie* flashEntry { get { return m_pMovie; } }

        public void ReleaseHandle()
        {
            GC.SuppressFinalize(this);
        }

        protected unsafe DirectFlashMovie* m_pMovie;
        protected uint m_dwMovieID;

        public event __Delegate_PROC_SwfCallback PROC_SwfCallback;
    }
}
