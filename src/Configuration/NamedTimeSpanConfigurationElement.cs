/*
 * Turns a configuration value such as "90m" or "2d" into a TimeSpan. The value is parsed eagerly
 * when the configuration system sets it, and lazily on first read otherwise. Both paths share one
 * cached field.
 */
using System;
using System.Configuration;

namespace Dormedor.Extensions.Configuration
{
    public class NamedTimeSpanConfigurationElement : NamedTypeConfigurationElement<string>
    {
        /// <summary>
        /// TimeSpan.MinValue marks "not parsed yet", so TimeSpanValue knows it must parse Value on
        /// first read.
        /// </summary>
        private TimeSpan m_Value = TimeSpan.MinValue;

        /// <summary>
        /// The last character picks the unit and the rest must be an integer, so for "3h" the
        /// number 3 becomes 180 minutes. Any other suffix throws ArgumentException.
        /// </summary>
        private TimeSpan GetValue(string value)
        {
            char c = value[value.Length - 1];
            int number = int.Parse(value.Substring(0, value.Length - 1));
            int minutes = 0;
            switch (c)
            {
                case 'h':
                    minutes = number * 60;
                    break;
                case 'd':
                    minutes = number * 24 * 60;
                    break;
                case 'w':
                    minutes = number * 7 * 24 * 60;
                    break;
                case 'm':
                    minutes = number;
                    break;
                default:
                    throw new ArgumentException("Invalid interval value in config: " + value);
            }
            return new TimeSpan(0, minutes, 0);
        }

        public TimeSpan TimeSpanValue
        {
            get
            {
                if (m_Value == TimeSpan.MinValue)
                {
                    m_Value = GetValue(Value);
                }
                return m_Value;
            }
        }

        public override string Value
        {
            get
            {
                return (string)this["value"];
            }
            set
            { 
                Logger.Debug(this,"Value.Set]: Set has been called by configuration system (value: {0})", value);
                // Parsing comes before storing, so a bad suffix throws before the raw string is
                // kept.
                this.m_Value = GetValue(value);
                this["value"] = value; 
            }
        }
    }
}
