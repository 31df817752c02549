using System;
using Cysaren.Utils;
using Cysaren.TreeSize.Model;

namespace Cysaren.TreeSize.Model
{
    /// <summary>
    /// Implements a factory method which is able to return an instance of an OS-dependent factory
    /// </summary>
    public static class OSSpecificFactoryCreator
    {
        /// <summary>
        /// Determines OS and returns a suitable <see cref="IOSSpecificFactory"/>
        /// </summary>
        /// <returns>An instance of a suitable <see cref="IOSSpecificFactory"/></returns>
        public static IOSSpecificFactory GetOSSpecificFactory()
        {
            // Only Windows CE is supported. Every other platform gets
            // PlatformNotSupportedException, never a null factory.
            PlatformID platformId = Environment.OSVersion.Platform;

            if (platformId == PlatformID.WinCE)
            {
                return new WinMobileFactory();
            }
            else
            {
                throw new PlatformNotSupportedException();
            }
        }
    }
}
