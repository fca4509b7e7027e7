/*
 * Models COM result codes. HRESULT wraps an int and converts to and from it only by explicit cast.
 * COMHelper holds the codes as shared read-only values, plus an assertion whose calls are dropped
 * unless DEBUG is defined. Callers write (int)COMHelper.S_OK and test hr < 0 for failure.
 */
using System;
using System.Diagnostics;

namespace Lantedor.Sdk.DirectShowFilter.DirectShow
{
  /// <summary>A COM result code, as DirectShow methods return it.</summary>
  public struct HRESULT
  {
    private readonly int m_value;

    public HRESULT(int value) => m_value = value;

    public static explicit operator int(HRESULT hr) => hr.m_value;

    public static explicit operator HRESULT(int value) => new HRESULT(value);
  }

  /// <summary>The COM and DirectShow result codes the filter returns.</summary>
  public static class COMHelper
  {
    public static readonly HRESULT S_OK = new HRESULT(0);
    public static readonly HRESULT NOERROR = new HRESULT(0);
    /// <summary>
    /// S_FALSE is 1 and still a success: the sign bit alone marks failure, so S_FALSE passes an hr
    /// &lt; 0 check.
    /// </summary>
    public static readonly HRESULT S_FALSE = new HRESULT(1);
    /// <summary>
    /// unchecked is needed because 0x80004001 exceeds int.MaxValue; the cast wraps it to
    /// -2147467263, a negative, failing value.
    /// </summary>
    public static readonly HRESULT E_NOTIMPL = new HRESULT(unchecked((int)0x80004001));
    public static readonly HRESULT E_POINTER = new HRESULT(unchecked((int)0x80004003));
    public static readonly HRESULT E_FAIL = new HRESULT(unchecked((int)0x80004005));
    public static readonly HRESULT E_INVALIDARG = new HRESULT(unchecked((int)0x80070057));
    public static readonly HRESULT VFW_E_NOT_CONNECTED = new HRESULT(unchecked((int)0x80040209));
    public static readonly HRESULT VFW_E_ENUM_OUT_OF_SYNC = new HRESULT(unchecked((int)0x80040203));
    public static readonly HRESULT VFW_E_ALREADY_CONNECTED = new HRESULT(unchecked((int)0x80040204));
    public static readonly HRESULT VFW_E_NO_ACCEPTABLE_TYPES = new HRESULT(unchecked((int)0x80040207));
    public static readonly HRESULT VFW_E_WRONG_STATE = new HRESULT(unchecked((int)0x80040227));
    public static readonly HRESULT VFW_E_NOT_FOUND = new HRESULT(unchecked((int)0x80040216));
    /// <summary>
    /// Positive, so a success code; it fits in int and needs no unchecked.
    /// </summary>
    public static readonly HRESULT VFW_S_NO_MORE_ITEMS = new HRESULT(0x00040103);

    /// <summary>Checks a condition that the caller guarantees (debug builds only).</summary>
    [Conditional("DEBUG")]
    public static void ASSERT(bool condition) => Debug.Assert(condition);
  }
}
