using System.Diagnostics.CodeAnalysis;

#nullable disable
namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>Generic enumerator base class.</summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Native structure")]
  public abstract partial class BaseEnum
  {
    /// <summary>Construct BaseEnum object instance.</summary>
    public BaseEnum(BaseFilter filter) => m_Owner = filter;

    /// <summary>Copy constructor.</summary>
    /// <param name="e">Source BaseEnum object.</param>
    /// <param name="_iIndex">Enumerator position index.</param>
    public BaseEnum(BaseEnum e, int _iIndex)
    {
      m_Owner = e.m_Owner;
      m_iIndex = _iIndex;
      m_iCount = e.m_iCount;
    }

    /// <summary>Test if enumerator is out of sync.</summary>
    protected abstract bool IsOutOfSync();

    /// <summary>Called when the enumerator is to be reset.</summary>
    /// <remarks>Implementation sets m_iCount to some appropriate value.</remarks>
    protected virtual void OnReset()
    {
    }

    /// <summary>After this call, the enumeration object will enumerate from the beginning.</summary>
    /// <returns>S_OK if the enumeration object is successfully reset</returns>
    public virtual int Reset()
    {
      // The index is cleared before OnReset so the derived class only has to resync m_iCount
      // against its owner. The next call to Next then starts from the first item.
      m_iIndex = 0;
      OnReset();
      return (int) COMHelper.S_OK;
    }
  }
}
