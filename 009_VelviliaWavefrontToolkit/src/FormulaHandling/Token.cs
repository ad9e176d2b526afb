using Velvilia.WavefrontToolkit.FormulaEditor;
using Velvilia.WavefrontToolkit.Utility;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Velvilia.WavefrontToolkit.FormulaHandling
{
    public class Token
    {
        public string TextRepresentation { get; protected set; }

        /// <summary>
        /// base Token constructor, Token is the base class of all tokens.  It represents a parsable element of a formula.
        /// </summary>
        /// <param name="textRepresentation">the text the generates this token</param>
        public Token(string textRepresentation)
        {
            TextRepresentation = textRepresentation;
        }

        /// <summary>
        /// "SEQ" - Variable token representing the SEQ portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken SEQ = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.SEQ) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "SPHERE" - Variable token representing the Sphere components of a Wavefront term
        /// </summary>
        public static readonly VariableToken SPHERE = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.SPHERE) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "CYLINDER" - Variable token representing the Cylinder portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken CYLINDER = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.CYLINDER) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "CYL_AXIS" - Variable token representing the Cylinder Axis portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken CYL_AXIS = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.CYL_AXIS) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "LSA" - Variable token representing a LSA Wavefront term
        /// </summary>
        public static readonly VariableToken LSA = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.LSA) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "HOE" - Variable token representing the High Order Error portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken HOE = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.HOE) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "PRISM" - Variable token representing the Prism portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken PRISM = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.PRISM) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "PRISM_AXIS" - Variable token representing the Prism Axis portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken PRISM_AXIS = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.PRISM_AXIS) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// "COMA" - Variable token representing the COMA portion of a Wavefront term
        /// </summary>
        public static readonly VariableToken COMA = new VariableToken(StringEnum.GetStringValue(FormulaTypeEnum.COMA) + FormulaEditorControlResources.DefaultTermButtonText);

        /// <summary>
        /// Function token representing exponent functions
        /// </summary>
        public static readonly FunctionToken Exponent = new FunctionToken(FormulaEditorControlResources.ExponentFunction, 2, x => Math.Pow(x[1], x[0]));

        /// <summary>
        /// "Log10" - Function token representing base logarithm functions
        /// </summary>
        public static readonly FunctionToken Log10 = new FunctionToken(FormulaEditorControlResources.Log10Operator, 1, x => Math.Log10(x[0]), x => double.IsNaN(x[0]) || x[0] > 0);

        /// <summary>
        /// "Log" - Function token representing natural logarithm functions
        /// </summary>
        public static readonly FunctionToken NaturalLog = new FunctionToken(FormulaEditorControlResources.NaturalLogOperator, 1, x => Math.Log(x[0]), x => double.IsNaN(x[0]) || x[0] > 0);

        /// <summary>
        /// "10^" - Function token representing inverse base logarithm functions
        /// </summary>
        public static readonly FunctionToken InverseLog10 = new FunctionToken(FormulaEditorControlResources.InverseLog10Operator, 1, x => Math.Pow(10, x[0]));

        /// <summary>
        /// "e^" - Function token representing inverse natural logarithm functions
        /// </summary>
        public static readonly FunctionToken InverseNaturalLog = new FunctionToken(FormulaEditorControlResources.InverseNaturalLogOperator, 1, x => Math.Pow(Math.E, x[0]));

        /// <summary>
        /// "Sin" - Function token representing the sine trigonometric functions
        /// </summary>
        public static readonly FunctionToken Sine = new FunctionToken(FormulaEditorControlResources.SineOperator, 1, x => Math.Sin(x[0]));

        /// <summary>
        /// "Cos" - Function token representing the cosine trigonometric functions
        /// </summary>
        public static readonly FunctionToken Cosine = new FunctionToken(FormulaEditorControlResources.CosineOperator, 1, x => Math.Cos(x[0]));

        /// <summary>
        /// "Tan" - Function token representing the tangent trigonometric functions
        /// </summary>
        public static readonly FunctionToken Tangent = new FunctionToken(FormulaEditorControlResources.TangentOperator, 1, x => Math.Tan(x[0]));

        /// <summary>
        /// "Sin⁻¹" - Function token representing the arcsine trigonometric functions
        /// </summary>
        public static readonly FunctionToken ArcSine = new FunctionToken(FormulaEditorControlResources.ArcSineOperator, 1, x => Math.Asin(x[0]), x => double.IsNaN(x[0]) || x[0] >= -1 && x[0] <= 1);

        /// <summary>
        /// "Cos⁻¹" - Function token representing the arccosine trigonometric functions
        /// </summary>
        public static readonly FunctionToken ArcCosine = new FunctionToken(FormulaEditorControlResources.ArcCosineOperator, 1, x => Math.Acos(x[0]), x => double.IsNaN(x[0]) || x[0] >= -1 && x[0] <= 1);

        /// <summary>
        /// "Tan⁻¹" - Function token representing the arctangent trigonometric functions
        /// </summary>
        public static readonly FunctionToken ArcTangent = new FunctionToken(FormulaEditorControlResources.ArcTangentOperator, 1, x => Math.Atan(x[0]));

        /// <summary>
        /// "+" - Operator token representing the addition operation
        /// </summary>
        public static readonly OperatorToken Addition = new OperatorToken(FormulaEditorControlResources.AdditionOperator, x => x[1] + x[0], OperatorToken.AssociativityEnum.Left, 1);

        /// <summary>
        /// "-" - Operator token representing the subtraction operation
        /// </summary>
        public static readonly OperatorToken Subtraction = new OperatorToken(FormulaEditorControlResources.SubtractionOperator, x => x[1] - x[0], OperatorToken.AssociativityEnum.Left, 1);

        /// <summary>
        /// "*" - Operator token representing the multiplication operation
        /// </summary>
        public static readonly OperatorToken Multiplication = new OperatorToken(FormulaEditorControlResources.MultiplicationOperator, x => x[1] * x[0], OperatorToken.AssociativityEnum.Left, 2);

        /// <summary>
        /// "/" - Operator token representing the division operation
        /// </summary>
        public static readonly OperatorToken Division = new OperatorToken(FormulaEditorControlResources.DivisionOperator, x => x[1] / x[0], OperatorToken.AssociativityEnum.Left, 2, x => double.IsNaN(x[0]) || x[0] != 0);

        /// <summary>
        /// "^" - Operator token representing the exponent operation
        /// </summary>
        public static readonly OperatorToken ExponentOperator = new OperatorToken(FormulaEditorControlResources.ExponentOperator, x => Math.Pow(x[1], x[0]), OperatorToken.AssociativityEnum.Right, 4);

        /// <summary>
        /// "-" - Unary operator token representing the negation operation
        /// </summary>
        public static readonly UnaryOperator NegationOperator = new UnaryOperator(FormulaEditorControlResources.NegationOperator, x => -x[0], OperatorToken.AssociativityEnum.Left, 3);

        /// <summary>
        /// "(" - Opening parenthesis token
        /// </summary>
        public static readonly OpenParenToken OpeningParen = new OpenParenToken(FormulaEditorControlResources.OpeningParenOperator);

        /// <summary>
        /// ")" - Closing parenthesis token
        /// </summary>
        public static readonly CloseParenToken ClosingParen = new CloseParenToken(FormulaEditorControlResources.ClosingParenOperator);

        /// <summary>
        /// "," - Argument Separator token
        /// </summary>
        public static readonly ArgumentSeparatorToken ArgumentSeparator = new ArgumentSeparatorToken(FormulaEditorControlResources.ArgumentSeparator);

        /// <summary>
        /// List of tokens that are able to be drawn in the Formula View
        /// This list should be manipulated with caution, it needs to know how to display all the tokens
        /// </summary>
        public static ReadOnlyCollection<Token> TokenSet;

        static Token()
        {
            List<Token> list = new List<Token>()
            {
                //variable terms
                SEQ, SPHERE, CYLINDER, CYL_AXIS, LSA, HOE, PRISM, PRISM_AXIS, COMA,
                //new function terms
                Exponent, Log10, NaturalLog, InverseLog10, InverseNaturalLog,
                //function terms
                Sine, Cosine, Tangent, ArcSine, ArcCosine, ArcTangent,
                //operator terms
                Addition, Subtraction, Multiplication, Division, ExponentOperator,
                //parentheses, punctuation
                OpeningParen, ClosingParen, ArgumentSeparator
            };

            //sort such that longer text representations of tokens are earlier in the list to ensure differentiation between similar tokens
            list = list.OrderBy(x => x.TextRepresentation.Length).Reverse().ToList();

            TokenSet = new ReadOnlyCollection<Token>(list);
        }
    }

    //basic tokens - for parsing
    public class OpenParenToken : Token
    {
        public OpenParenToken(string textRepresentation) : base(textRepresentation) { }
    }

    public class CloseParenToken : Token
    {
        public CloseParenToken(string textRepresentation) : base(textRepresentation) { }
    }

    public class ArgumentSeparatorToken : Token
    {
        public ArgumentSeparatorToken(string textRepresentation) : base(textRepresentation) { }
    }

    public class UnknownTextToken : Token
    {
        public UnknownTextToken(string textRepresentation) : base(textRepresentation) { }
    }

    public class ConstantToken : Token
    {
        public double Value { get; protected set; }

        public ConstantToken(double value) : base(value.ToString())
        {
            Value = value;
        }
    }

    public class VariableToken : Token
    {
        public VariableToken(string textRepresentation) : base(textRepresentation) { }
    }

    public class FunctionBaseToken : Token
    {
        public int Operands { get; protected set; }
        public FunctionDelegate Function { get; protected set; }
        public RangeCheckDelegate RangeCheck { get; protected set; }

        public bool ValidateArgs(out string errorMessage, params double[] operands)
        {
            if (operands.Length != Operands)
            {
                errorMessage = FormulaHandlingResources.FunctionArg2Error + " [" + TextRepresentation + "]";
                return false;
            }
            else if (RangeCheck != null && !RangeCheck(operands))
            {
                errorMessage = FormulaHandlingResources.OutOfRangeError + " [" + TextRepresentation + "]";
                return false;
            }
            errorMessage = null;
            return true;
        }

        public FunctionBaseToken(string textRepresentation, int operands, FunctionDelegate function, RangeCheckDelegate rangeCheckFunction = null) : base(textRepresentation)
        {
            Operands = operands;
            Function = function;
            RangeCheck = rangeCheckFunction;
        }

        public delegate double FunctionDelegate(params double[] operands);

        public delegate bool RangeCheckDelegate(params double[] operands);
    }

    public class FunctionToken : FunctionBaseToken
    {
        public FunctionToken(string textRepresentation, int operands, FunctionDelegate function, RangeCheckDelegate rangeCheckFunction = null) : base(textRepresentation, operands, function, rangeCheckFunction) { }
    }

    public class OperatorToken : FunctionBaseToken
    {
        public enum AssociativityEnum { Right, Left }
        public AssociativityEnum Associativity { get; protected set; }
        public int Precedence { get; protected set; }

        public OperatorToken(string textRepresentation, int operands, FunctionDelegate function, AssociativityEnum associativity, int precedence, RangeCheckDelegate rangeCheckFunction = null) : base(textRepresentation, operands, function, rangeCheckFunction)
        {
            Associativity = associativity;
            Precedence = precedence;
        }

        public OperatorToken(string textRepresentation, FunctionDelegate function, AssociativityEnum associativity, int precedence, RangeCheckDelegate rangeCheckFunction = null) : this(textRepresentation, 2, function, associativity, precedence, rangeCheckFunction) { }
    }

    public class UnaryOperator : OperatorToken
    {
        public UnaryOperator(string textRepresentation, FunctionDelegate function, AssociativityEnum associativity, int precedence) : base(textRepresentation, 1, function, associativity, precedence) { }
    }

}
