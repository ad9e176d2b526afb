// 009 WavefrontToolkit: the formula editor's parsing and evaluation, the Formulas values that 002
// shows. Only paths that touch no WPF presentation type: the colour table (LUT) holds brushes, so its
// loading cannot run under Mono.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Velvilia.WavefrontToolkit.FormulaEditor;
using Velvilia.WavefrontToolkit.FormulaHandling;
using Velvilia.WavefrontToolkit.Graphing;
using Velvilia.WavefrontToolkit.Utility;
using Xunit;

namespace Velvilia.Tests
{
    /// <summary>
    /// Parsing and evaluation run through FormulaHandler and Formula; the expected error text is
    /// built from the same resource strings the handler uses, so a change to those strings moves
    /// the tests with it.
    /// </summary>
    public class ToolkitTests
    {
        /// <summary>
        /// The term text is the formula type's string value followed by the term button text;
        /// Evaluate allows it as the only variable.
        /// </summary>
        private static readonly string SphereTerm = FormulaTypeEnum.SPHERE.GetStringValue() + FormulaEditorControlResources.DefaultTermButtonText;

        private static double? Evaluate(string text, double sphere)
        {
            // The formula must validate against the allowed terms, with the error text shown if it
            // does not, before it is evaluated with SPHERE bound to the given value.
            var handler = new FormulaHandler(text);
            Assert.True(handler.Validate(new List<string> { SphereTerm }, out string error), error);
            double? result = handler.Evaluate(new Dictionary<VariableToken, double> { { Token.SPHERE, sphere } }, out error);
            Assert.Null(error);
            return result;
        }

        [Fact]
        public void FormulaWithFunctionAndTermIsValidAndEvaluates()
        {
            // With sphere = 0.5 the formula gives 2·sin(0.5) + (0.5²)²/4 = 0.958851 + 0.015625 ≈
            // 0.974476, checked to 12 decimal places.
            string text = "2*" + FormulaEditorControlResources.SineOperator + "(" + SphereTerm + ")+" +
                FormulaEditorControlResources.ExponentFunction + "(" + SphereTerm + ",2)^2/4";
            Assert.False(new Formula(FormulaTypeEnum.SPHERE, "f", text, true).HasErrors);
            Assert.Equal(2 * Math.Sin(0.5) + Math.Pow(0.25, 2) / 4, Evaluate(text, 0.5).Value, 12);
        }

        [Theory]
        [InlineData("", "NoFormulaError", null)]
        [InlineData("1 + abc", "UnknownTokenError", "abc")]
        [InlineData("Pow(1,,2)", "SeparatorError", null)]
        [InlineData("Coma Term", "UnexpectedVariableError", "Coma Term")]
        [InlineData("(1+2", "ParenError", null)]
        [InlineData("1.2.3", "NumberFormatError", "1.2.3")]
        [InlineData("1 2", "ExtraOperandsError", "2")]
        [InlineData("1+", "MissingOperandError", "+")]
        [InlineData("1,2", "SeparatorOrParenError", null)]
        [InlineData("Pow(1)", "FunctionArgError", "Pow")]
        [InlineData("1/0", "OutOfRangeError", "/")]
        public void BadFormulaGetsItsMessage(string text, string resource, string token)
        {
            var formula = new Formula(FormulaTypeEnum.SPHERE, "f", text, true);
            // NoFormulaError comes from the editor's resources, while every other message is read
            // by property name from FormulaHandlingResources. When a token is given it is appended
            // in brackets, so "1 + abc" expects UnknownTokenError followed by " [abc]".
            string expected = resource == "NoFormulaError" ? FormulaEditorControlResources.NoFormulaError
                : (string)typeof(FormulaHandlingResources).GetProperty(resource).GetValue(null);
            if (token != null)
                expected += " [" + token + "]";
            // Exactly one error is expected for the Text property.
            Assert.Equal(new[] { expected }, formula.GetErrors("Text").Cast<string>());
        }

        [Fact]
        public void NegativeArgumentAfterCommaIsAccepted()
        {
            // A minus right after the comma must be read as the sign of the argument: 2 to the
            // power -2 gives 0.25.
            Assert.Equal(0.25, Evaluate("Pow(" + SphereTerm + ",-2)", 2.0).Value, 12);
        }

        [Fact]
        public void DecimalPointReadsTheSameInAnyCulture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE writes the decimal separator as a comma, yet "1.5" must still read as 1.5,
                // so 2 × 1.5 = 3. The thread's culture is put back in finally because other tests
                // run on the same thread.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(3.0, Evaluate(SphereTerm + "*1.5", 2.0).Value, 12);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void FlatDataNormalizesToTheBottomOfTheScale()
        {
            // All the finite values in the grid are equal, so there is no range to scale by; the
            // test expects 0 both for that grid, which also holds a NaN, and for a single vector's
            // length.
            Assert.Equal(0.0, new GraphData(new[,] { { 1e-6, 1e-6 }, { 1e-6, double.NaN } }, 0, 1, 0, 1).NormalizedValue(0, 1));
            Assert.Equal(0.0, new Vector2GraphData(new[] { new Vector2(0, 0, 1, 1) }).NormalizedLength(0));
        }

        [Fact]
        public void ZernikeByOrderAndFrequencyIsTheTermOfThatIndex()
        {
            // defocus: radial order 2, azimuthal frequency 0
            Assert.Equal(Formulas.CalculateZernikePolynomial(4, 0.3, 0.4), Formulas.CalculateZernikePolynomial(0, 2, 0.3, 0.4), 12);
        }

        [Fact]
        public void UnitConversionsRoundTrip()
        {
            // 2.5 mm is 0.0025 m and 2500 µm, and dividing by 1000 gives the millimetres back.
            Assert.Equal(2.5, Formulas.MetersToMillimeters(Formulas.MillimetersToMeters(2.5)), 12);
            Assert.Equal(2.5, Formulas.MetersToMicrons(Formulas.MillimetersToMeters(2.5)) / 1000, 12);
        }

        [Fact]
        public void RadiusOfCurvatureMatchesTheDefocusWavefront()
        {
            // W = R * c4 * Z4(r / R): its rise from the centre is r^2 / (2 RoC).
            double radius = 2e-3, r = 1.5e-3;
            // Only c4, the defocus term, is nonzero, at 1e-4.
            var coefs = new List<double> { 0, 0, 0, 0, 1e-4, 0 };
            // With the normalized defocus term √3(2ρ² − 1), the rise is R·c4·2√3·ρ². Here ρ =
            // 0.75, so the rise is 2e-3 · 1e-4 · 1.9486 ≈ 3.897e-7 m, and r²/(2·rise) gives a
            // radius of curvature of about 2.887 m.
            double rise = radius * coefs[4] * (Formulas.CalculateZernikePolynomial(4, r / radius, 0) - Formulas.CalculateZernikePolynomial(4, 0, 0));
            Assert.Equal(r * r / (2 * Formulas.RadiusOfCurvatureMeters(radius, coefs)), rise, 12);
        }

        [Fact]
        public void SeidelAstigmatismFromItsZernikeTerms()
        {
            // Seidel astigmatism W222 rho^2 cos^2(theta - phi), 1 micron at 30 degrees, over a 2 mm radius.
            double radius = 2e-3, w222 = 1e-6, phi = Math.PI / 6;
            var coefs = new List<double> { 0, 0, 0, 0, 0, 0 };
            // The Seidel term splits into two Zernike astigmatism terms with amplitudes W222/2 ·
            // cos 2φ and W222/2 · sin 2φ. Each is divided by √6 and by the radius, because the
            // wavefront is R times the coefficient sum. At φ = 30° this gives about 5.103e-5 and
            // 8.839e-5.
            coefs[Formulas.GetZernikeIndexOphthalmic(2, 2)] = w222 / 2 * Math.Cos(2 * phi) / (Math.Sqrt(6) * radius);
            coefs[Formulas.GetZernikeIndexOphthalmic(2, -2)] = w222 / 2 * Math.Sin(2 * phi) / (Math.Sqrt(6) * radius);
            // The magnitude comes back as 1 µm, and the axis, half of the 60° angle of the term
            // pair, as 30°, both checked to 9 decimal places.
            Assert.Equal(1.0, Formulas.SeidelAstigmatismMicrons(radius, coefs), 9);
            Assert.Equal(30.0, Formulas.SeidelAstigmaticAxisDegrees(coefs), 9);
        }
    }
}
