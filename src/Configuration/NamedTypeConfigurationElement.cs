/*
 * Wraps a required "value" configuration attribute in a typed element. Concrete elements for
 * string, int, bool and long values convert implicitly to their value type.
 */
using System.Configuration;

namespace Dormedor.Extensions.Configuration
{
    [System.Diagnostics.DebuggerStepThrough]
    public abstract class NamedTypeConfigurationElement<T> : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public virtual T Value
        {
            get{ return (T)this["value"];}
            set { this["value"] = value; }
        }

        /// <summary>
        /// Lets an element be used directly where T is expected. A null element throws
        /// NullReferenceException here.
        /// </summary>
        public static implicit operator T(NamedTypeConfigurationElement<T> inst)
        {
            return inst.Value;
        }
    }

    public class NamedIntegerValueConfigurationElement : NamedTypeConfigurationElement<int>
    {
        /// <summary>
        /// Reads the raw attribute as text and parses it, returning 0 when parsing fails, so "abc"
        /// reads as 0. The setter is inherited unchanged from the base property.
        /// </summary>
        public override int Value
        {
            get
            {
                int value = 0;
                int.TryParse(this["value"].ToString(), out value);
                return value;
            }
        }
    }

    public class NamedStringValueConfigurationElement : NamedTypeConfigurationElement<string>
    {
    }

    public class NamedBooleanValueConfigurationElement : NamedTypeConfigurationElement<bool>
    {
        public override bool Value
        {
            get
            {
                // Returns false for any text bool.TryParse rejects, such as "yes".
                bool value = false;
                bool.TryParse(this["value"].ToString(), out value);
                return value;
            }
        }
    }

    public class NamedLongValueConfigurationElement : NamedTypeConfigurationElement<long>
    {
        public override long Value
        {
            get
            {
                long value = 0;
                long.TryParse(this["value"].ToString(), out value);
                return value;
            }
        }
    }
}
