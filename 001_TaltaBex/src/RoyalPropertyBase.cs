using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace TaltaBex
{
    /// <summary>
    /// Base for one typed setting stored as a string in its host's key-value store; metadata lives
    /// in a shared PropertyInfo.
    /// </summary>
    public partial class RoyalPropertyBase
    {
    }

	/// <summary>
	/// Typed setting that decodes lazily from the host's key-value store, can take its value from
	/// the parent folder and substitutes variables in strings.
	/// </summary>
	public partial class RoyalProperty<ValueType> : RoyalPropertyBase
	{


    }   
}
