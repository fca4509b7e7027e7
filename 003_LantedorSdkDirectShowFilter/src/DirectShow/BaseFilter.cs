using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>The name, merit and category a filter is registered with.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AMovieSetupAttribute : Attribute
  {
    public AMovieSetupAttribute(string name, Merit merit, string category)
    {
      Name = name;
      Merit = merit;
      Category = new Guid(category);
    }

    public string Name { get; }

    public Merit Merit { get; }

    public Guid Category { get; }
  }

  /// <summary>Base of a DirectShow filter: its state, its pins and its registration.</summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public abstract class BaseFilter : IBaseFilter, IDisposable
  {
    private static readonly Guid CLSID_FilterMapper2 = new Guid("cda42200-bd88-11d0-bd4e-00a0c911ce86");

    private readonly string m_name;
    private string m_graphName;
    private object m_graph;
    private object m_clock;

    protected BaseFilter(string name)
    {
      m_name = name;
      OnInitializePins();
    }

    /// <summary>Guards the filter's state and pins.</summary>
    public object FilterLock { get; } = new object();

    /// <summary>The state the graph last set.</summary>
    public FilterState State { get; private set; } = FilterState.Stopped;

    /// <summary>True while the filter is paused or running.</summary>
    public bool IsActive => State == FilterState.Paused || State == FilterState.Running;

    /// <summary>The pins, created by OnInitializePins when the filter is constructed.</summary>
    public List<BasePin> Pins { get; } = new List<BasePin>();

    /// <summary>Creates the filter's pins with AddPin.</summary>
    protected abstract int OnInitializePins();

    /// <summary>Adds a pin to the filter.</summary>
    public void AddPin(BasePin pin)
    {
      lock (FilterLock)
        Pins.Add(pin);
    }

    public int GetClassID(out Guid pClassID)
    {
      pClassID = GetType().GUID;
      return (int)COMHelper.S_OK;
    }

    public virtual int Stop()
    {
      lock (FilterLock)
      {
        if (State == FilterState.Stopped)
          return (int)COMHelper.S_OK;
        State = FilterState.Stopping;
        foreach (var pin in Pins)
          pin.Inactive();
        State = FilterState.Stopped;
      }
      return (int)COMHelper.S_OK;
    }

    public virtual int Pause()
    {
      lock (FilterLock)
      {
        if (State == FilterState.Stopped)
        {
          // The state changes first: the pins' workers start at once and must see the filter active.
          State = FilterState.Paused;
          foreach (var pin in Pins)
          {
            int hr = pin.Active();
            if (hr < 0)
            {
              Pins.ForEach(p => p.Inactive());
              State = FilterState.Stopped;
              return hr;
            }
          }
        }
        State = FilterState.Paused;
      }
      return (int)COMHelper.S_OK;
    }

    public virtual int Run(long tStart)
    {
      lock (FilterLock)
      {
        if (State == FilterState.Stopped)
        {
          int hr = Pause();
          if (hr < 0)
            return hr;
        }
        State = FilterState.Running;
      }
      return (int)COMHelper.S_OK;
    }

    public int GetState(int dwMilliSecsTimeout, out FilterState filtState)
    {
      filtState = State == FilterState.Stopping ? FilterState.Stopped : State;
      return (int)COMHelper.S_OK;
    }

    public int SetSyncSource(object pClock)
    {
      m_clock = pClock;
      return (int)COMHelper.S_OK;
    }

    public int GetSyncSource(out object pClock)
    {
      pClock = m_clock;
      return (int)COMHelper.S_OK;
    }

    public int EnumPins(out IEnumPins ppEnum)
    {
      ppEnum = new EnumPins(this);
      return (int)COMHelper.S_OK;
    }

    public int FindPin(string Id, out IPin ppPin)
    {
      ppPin = Pins.Find(p => p.Name == Id);
      return ppPin != null ? (int)COMHelper.S_OK : (int)COMHelper.VFW_E_NOT_FOUND;
    }

    public int QueryFilterInfo(out FilterInfo pInfo)
    {
      pInfo = new FilterInfo { achName = m_graphName ?? m_name, pGraph = m_graph };
      return (int)COMHelper.S_OK;
    }

    public int JoinFilterGraph(object pGraph, string pName)
    {
      m_graph = pGraph;
      m_graphName = pName;
      return (int)COMHelper.S_OK;
    }

    public int QueryVendorInfo(out string pVendorInfo)
    {
      pVendorInfo = null;
      return (int)COMHelper.E_NOTIMPL;
    }

    /// <summary>Called when the last connected pin has been disconnected.</summary>
    public virtual void LastPinRemoved()
    {
    }

    /// <summary>Called by a pin when it is disconnected.</summary>
    internal void PinDisconnected()
    {
      if (Pins.TrueForAll(p => !p.IsConnected))
        LastPinRemoved();
    }

    /// <summary>Releases the graph and clock the filter holds.</summary>
    public virtual void Dispose()
    {
      m_clock = null;
      m_graph = null;
    }

    #region Registration

    /// <summary>Called after the filter is registered with the mapper.</summary>
    protected virtual int AfterInstall(HRESULT hr, ref RegFilter2 _reginfo, ref IFilterMapper2 _mapper2) => (int)hr;

    /// <summary>Called before the filter is unregistered from the mapper.</summary>
    protected virtual int BeforeUninstall(ref IFilterMapper2 _mapper2) => (int)COMHelper.S_OK;

    /// <summary>Registers the filter with the mapper under its AMovieSetup name, merit and category.</summary>
    public int Register(IFilterMapper2 mapper)
    {
      var setup = (AMovieSetupAttribute)Attribute.GetCustomAttribute(GetType(), typeof(AMovieSetupAttribute));
      var reginfo = new RegFilter2 { dwVersion = 1, dwMerit = setup.Merit };
      var hr = (HRESULT)mapper.RegisterFilter(GetType().GUID, setup.Name, IntPtr.Zero, setup.Category, null, ref reginfo);
      return AfterInstall(hr, ref reginfo, ref mapper);
    }

    /// <summary>Unregisters the filter from the mapper.</summary>
    public int Unregister(IFilterMapper2 mapper)
    {
      var setup = (AMovieSetupAttribute)Attribute.GetCustomAttribute(GetType(), typeof(AMovieSetupAttribute));
      int hr = BeforeUninstall(ref mapper);
      mapper.UnregisterFilter(setup.Category, null, GetType().GUID);
      return hr;
    }

    [ComRegisterFunction]
    public static void RegisterFilter(Type t) => ((BaseFilter)Activator.CreateInstance(t)).Register(CreateMapper());

    [ComUnregisterFunction]
    public static void UnregisterFilter(Type t) => ((BaseFilter)Activator.CreateInstance(t)).Unregister(CreateMapper());

    private static IFilterMapper2 CreateMapper() => (IFilterMapper2)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_FilterMapper2, true));

    #endregion
  }

  /// <summary>Base of a filter whose pins are source streams.</summary>
  [ComVisible(true)]
  public abstract class BaseSourceFilter : BaseFilter
  {
    protected BaseSourceFilter(string name)
      : base(name)
    {
    }
  }
}
