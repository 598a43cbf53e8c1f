using System.Collections.Generic;

namespace DortaTo
{
    /// <summary>
    /// A function described by named parameters, which can be read and set as a whole.
    /// </summary>
    public interface IParametricFunction
    {
        Dictionary<string, double> GetParameters();
        void SetParameters(Dictionary<string, double> parameters);
    }
}
