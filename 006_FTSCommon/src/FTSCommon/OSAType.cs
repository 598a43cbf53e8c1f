/*
 * Maps integer instrument model codes to OSAType instances that report a display name, a code, a
 * virtual flag and wavelength limits. Create is the factory: codes up to 256 go through one switch
 * and larger ones through another, and any code with no case yields UnknownOSA. TypeToString
 * builds an instance only to read its name.
 */
using System;

namespace FTSCommon
{
    /// <summary>
    /// Used to distinguish between the different OSATypes
    /// </summary>
    public abstract class OSAType
    {
        public abstract string TypeString();
        public abstract int GetInstrumentType();
        public abstract bool IsVirtual();
        public abstract double GetMinimumWavlength();
        public abstract double GetMaximumWavlength();

        public static int[] ListAllOSAModels(bool includeVirtual)
        {
            if (includeVirtual == true)
            {
                // In these lists each virtual code is the real code times 256, so 3 gives 768, and
                // the virtual codes follow the five real ones.
                return new int[] { 1, 2, 3, 4, 5, 256, 512, 768, 1024, 1280 };
            }
            else
            {
                return new int[] { 1, 2, 3, 4, 5 };
            }
        }

        public static OSAType Create(int model)
        {

            // Here, add more specifications.
            if (model <= 256)
            {
                switch (model)
                {
                    case 256:
                        return new VirtualOSA201();
                    case 1:
                        return new OSA201();
                    case 2:
                        return new OSA202();
                    case 3:
                        return new OSA203();
                    case 4:
                        return new OSA204();
                    case 5:
                        return new OSA205();
                }
            }
            else
            {
                switch (model)
                {
                    case 512:
                        return new VirtualOSA202();
                    case 768:
                        return new VirtualOSA203();
                    case 1024:
                        return new VirtualOSA204();
                    case 1280:
                        return new VirtualOSA205();
                }
            }
            // Reached for 0, negatives, 6 to 255, and any larger code that is not listed, such as
            // 300.
            return new UnknownOSA();
        }

        public static String TypeToString(int model)
        {
            OSAType type = OSAType.Create(model);
            return type.TypeString();
        }
    }
}
