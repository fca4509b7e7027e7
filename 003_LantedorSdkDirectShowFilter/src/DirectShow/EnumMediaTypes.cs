using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>Enumerates the media types a pin offers, in the order of its GetMediaType.</summary>
  [ComVisible(false)]
  [ClassInterface(ClassInterfaceType.None)]
  public class EnumMediaTypes : BaseEnum, IEnumMediaTypes
  {
    public EnumMediaTypes(BasePin _pin)
      : base(_pin)
    {
      this.OnReset();
    }

    /// <summary>A copy of an enumerator, at the same position.</summary>
    protected EnumMediaTypes(EnumMediaTypes e)
      : base(e, e.m_iIndex)
    {
    }

    /// <summary>The types are counted when the enumerator is created or reset.</summary>
    protected override bool IsOutOfSync() => false;

    protected override void OnReset()
    {
      var mt = new AMMediaType();
      for (this.m_iCount = 0; ((BasePin) this.m_Owner).GetMediaType(this.m_iCount, ref mt) == (int) COMHelper.S_OK; ++this.m_iCount)
      {
      }
      Marshal.FreeCoTaskMem(mt.formatPtr);
    }

    public virtual int Clone(out IEnumMediaTypes ppEnum)
    {
      ppEnum = (IEnumMediaTypes) new EnumMediaTypes(this);
      return (int) COMHelper.NOERROR;
    }

    /// <summary>
    /// Returns the next media types, each in task memory with its own format block, which the caller frees.
    /// </summary>
    /// <returns>S_OK if the requested number of types were fetched; S_FALSE if fewer were.</returns>
    public virtual int Next(int cMediaTypes, IntPtr[] ppMediaTypes, IntPtr pcFetched)
    {
      if (ppMediaTypes == null)
        return (int) COMHelper.E_POINTER;
      COMHelper.ASSERT(ppMediaTypes.Length >= cMediaTypes);
      if (pcFetched != IntPtr.Zero)
        Marshal.WriteInt32(pcFetched, 0);
      else if (cMediaTypes > 1)
        return (int) COMHelper.E_INVALIDARG;
      int fetched = 0;
      for (; this.m_iIndex < this.m_iCount && fetched < cMediaTypes; ++fetched)
      {
        var mt = new AMMediaType();
        ((BasePin) this.m_Owner).GetMediaType(this.m_iIndex++, ref mt);
        ppMediaTypes[fetched] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(AMMediaType)));
        Marshal.StructureToPtr(mt, ppMediaTypes[fetched], false);
      }
      if (pcFetched != IntPtr.Zero)
        Marshal.WriteInt32(pcFetched, fetched);
      return fetched == cMediaTypes ? (int) COMHelper.S_OK : (int) COMHelper.S_FALSE;
    }
  }
}
