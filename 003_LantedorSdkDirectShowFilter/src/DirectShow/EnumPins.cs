using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  [ComVisible(false)]
  [ClassInterface(ClassInterfaceType.None)]
  public class EnumPins : BaseEnum, IEnumPins
  {
    public EnumPins(BaseFilter _filter)
      : base(_filter)
    {
      // This snapshot of the pin count is what IsOutOfSync compares against to detect pins added
      // or removed later.
      this.m_iCount = ((BaseFilter) this.m_Owner).Pins.Count;
    }

    /// <summary>A copy of an enumerator, at the same position.</summary>
    protected EnumPins(EnumPins e)
      : base(e, e.m_iIndex)
    {
    }

    protected override bool IsOutOfSync()
    {
      lock ((m_Owner as BaseFilter).FilterLock)
        return this.m_iCount != ((BaseFilter) this.m_Owner).Pins.Count;
    }

    protected override void OnReset()
    {
      lock ((m_Owner as BaseFilter).FilterLock)
        this.m_iCount = ((BaseFilter) this.m_Owner).Pins.Count;
    }

    public virtual int Clone(out IEnumPins ppEnum)
    {
      ppEnum = (IEnumPins) new EnumPins(this);
      return (int) COMHelper.NOERROR;
    }

    /// <summary>
    /// Returns the specified number of pins in the enumeration sequence,
    /// starting from the current position in the enumerator. 
    /// Also returns a count of pins returned and updates the current position of the enumerator.
    /// </summary>
    /// <param name="cPins">Specifies the number of pin references to retrieve. </param>
    /// <param name="ppPins"> Pointer to an array of IPin interface pointers. </param>
    /// <param name="pcFetched">A pointer to a variable that the method updates with the actual number of pin references it returns. </param>
    /// <remarks>The pointers returned through this method have been AddRef'd. 
    /// It is the responsibility of the caller to do the Release once it is through with the pointer.</remarks>
    /// <returns>Returns S_OK if the requested number of items were successfully fetched; returns S_FALSE if the enumeration sequence has been reached its end, if fewer than the number of requested pins were returned, or if cPins is equal to zero.</returns>
    public virtual int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
    {
      if (ppPins == null)
        return (int) COMHelper.E_POINTER;
      COMHelper.ASSERT(ppPins.Length >= cPins);
      // A null pcFetched is accepted only when at most one pin is requested, since otherwise the
      // caller could not learn how many were returned.
      if (pcFetched != IntPtr.Zero)
        Marshal.WriteInt32(pcFetched, 0);
      else if (cPins > 1)
        return (int) COMHelper.E_INVALIDARG;
      // A pin count that changed between calls is resynced here while the position is kept. A
      // change during the loop below returns VFW_E_ENUM_OUT_OF_SYNC instead.
      if (this.IsOutOfSync())
        this.OnReset();
      int fetched = 0;
      if (this.m_iCount == this.m_iIndex)
        return (int) COMHelper.S_FALSE;
      for (; this.m_iIndex < this.m_iCount && fetched < cPins; ++fetched)
      {
        if (this.IsOutOfSync())
          return (int) COMHelper.VFW_E_ENUM_OUT_OF_SYNC;
        lock ((m_Owner as BaseFilter).FilterLock)
          ppPins[fetched] = ((BaseFilter) this.m_Owner).Pins[this.m_iIndex++];
      }
      if (pcFetched != IntPtr.Zero)
        Marshal.WriteInt32(pcFetched, fetched);
      // For example, with four pins, position 3 and cPins 2, one pin is returned, pcFetched is set
      // to 1 and S_FALSE is returned.
      return fetched == cPins ? (int) COMHelper.S_OK : (int) COMHelper.S_FALSE;
    }
  }
}
