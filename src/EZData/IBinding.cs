using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EZData
{
    /// <summary>
    ///     Value Converters Interface.
    /// 
    ///     The interface assumes that multiple bindings may share this instance.
    /// </summary>
    public interface IBinding
    {
        /// <summary>
        ///     The OnContextChange method gets call on your binding when the data context it
        ///     is referencing changes.
        /// 
        ///     Bindings must override this if you need it to do anything.
        /// </summary>
        void OnContextChange();

        /// <summary>
        ///     An list of in string path format of the variables/collections the binding
        ///     relies on.
        /// </summary>
        IList<string> ReferencedPaths { get; }
    }
}
