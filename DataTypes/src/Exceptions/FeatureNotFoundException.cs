/*
 * Exception type with only a parameterless constructor, so it carries the default message.
 */
using System;

namespace DataTypes.Exceptions
{
    public class FeatureNotFoundException : Exception
    {
        public FeatureNotFoundException() : base()
        {
        }
    }
}
