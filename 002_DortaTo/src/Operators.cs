namespace DortaTo
{
    // Constructors of the operator classes: each hands its terms to its base class.
    public abstract partial class Binary_MathFunction { public Binary_MathFunction(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class Addition { public Addition(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class Subtraction { public Subtraction(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class Multiplication { public Multiplication(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class Division { public Division(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class PowerOf { public PowerOf(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class Min { public Min(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class Max { public Max(MathFunction term1, MathFunction term2) : base(term1, term2) { } }
    public partial class LogX { public LogX(MathFunction value, MathFunction logBase) : base(value, logBase) { } }
    public partial class Exp { public Exp(MathFunction input) : base(input) { } }
    public partial class Ln { public Ln(MathFunction input) : base(input) { } }
    public partial class Log10 { public Log10(MathFunction input) : base(input) { } }
    public partial class Pow10 { public Pow10(MathFunction input) : base(input) { } }
    public partial class Sqrt { public Sqrt(MathFunction input) : base(input) { } }
}
