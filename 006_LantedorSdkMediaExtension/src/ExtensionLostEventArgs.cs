/*
 * Event payload carrying the contract declaration of a lost extension; it is set once when the
 * payload is constructed.
 */
using System;

namespace Lantedor.Sdk.Media.Extension
{
    internal class ExtensionLostEventArgs : EventArgs
    {
        #region Properties
        internal ContractDeclaration Contract { get; private set; }
        #endregion

        #region Constructor
        internal ExtensionLostEventArgs(ContractDeclaration contract)
        {
            Contract = contract;
        }
        #endregion
    }
}
