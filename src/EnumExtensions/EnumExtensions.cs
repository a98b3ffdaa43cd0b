using System;
using System.Linq;

namespace EnumExtensions
{
    ///<summary>
    /// Enum Extension methods to handle flags
    ///</summary>
    public static class EnumExtensions
    {

        ///<summary>
        ///Determines whether the value's flags are set
        ///</summary>
        public static bool Has<T>(this System.Enum type, T value)
        {
            // Values are boxed and cast to int, so an enum not backed by int throws, and the catch
            // makes the method return false.
            try
            {
                // This is true only when every bit of value is set, and a value of 0 always gives
                // true.
                return (((int)(object)type & (int)(object)value) == (int)(object)value);
            }
            catch
            {
                return false;
            }
        }

        ///<summary>
        ///Determines whether the values are equal
        ///</summary>
        public static bool Is<T>(this System.Enum type, T value)
        {
            try
            {
                return (int)(object)type == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }


        ///<summary>
        ///Appends a bit to the source enum
        ///</summary>
        public static T Add<T>(this System.Enum type, T value)
        {
            try
            {
                // The bitwise OR is cast back to T; a cast failure is rethrown as an
                // ArgumentException.
                return (T)(object)((int)(object)type | (int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    string.Format(
                        "Could not append value from enumerated type '{0}'.",
                        typeof(T).Name
                        ), ex);
            }
        }


        ///<summary>
        ///Removes the value from a bit to the source enum
        ///</summary>
        public static T Remove<T>(this System.Enum type, T value)
        {
            try
            {
                // AND NOT clears the bits of value: 0b0110 with 0b0010 removed gives 0b0100.
                return (T)(object)((int)(object)type & ~(int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    string.Format(
                        "Could not remove value from enumerated type '{0}'.",
                        typeof(T).Name
                        ), ex);
            }
        }
    }
}
