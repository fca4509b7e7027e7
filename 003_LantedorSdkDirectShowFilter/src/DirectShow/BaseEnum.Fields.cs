namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>The state of an enumerator: its owner, its position and the item count it last saw.</summary>
  public abstract partial class BaseEnum
  {
    /// <summary>The object whose items are enumerated.</summary>
    protected object m_Owner;

    /// <summary>The position of the next item.</summary>
    protected int m_iIndex;

    /// <summary>The number of items when the enumerator was created or reset.</summary>
    protected int m_iCount;

    /// <summary>Construct an enumerator over the items of a pin.</summary>
    public BaseEnum(BasePin pin) => m_Owner = pin;

    /// <summary>Skips over the given number of items.</summary>
    /// <returns>S_OK if that many items were skipped, S_FALSE if the end was reached first.</returns>
    public virtual int Skip(int cSkip)
    {
      if (IsOutOfSync())
        return (int) COMHelper.VFW_E_ENUM_OUT_OF_SYNC;
      if (m_iCount - m_iIndex < cSkip)
      {
        m_iIndex = m_iCount;
        return (int) COMHelper.S_FALSE;
      }
      m_iIndex += cSkip;
      return (int) COMHelper.S_OK;
    }
  }
}
