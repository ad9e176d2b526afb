/*
 * Turns a flat list of formula tokens into a tree of view tokens for display. ReadRegion copies
 * the tokens and drains the copy through ReadNext, which maps each token to a view token and may
 * consume more input for functions, unary operators and parenthesised groups. ReadParenRegion
 * reads a group by recursing into ReadRegion. MakeConnections then links operator view tokens,
 * which are created with empty sides, to their neighbours in three passes: superscripts, then
 * fractions, then all other connectors. The output list is passed by reference so that an
 * unmatched closing paren can wrap everything read before it.
 */
using Velvilia.WavefrontToolkit.FormulaHandling;
using System;
using System.Collections.Generic;

namespace Velvilia.WavefrontToolkit.FormulaEditor.FormulaView
{
    public class ViewParser
    {
        public static ViewToken ReadRegion(List<Token> tokens)
        {
            if (tokens == null || tokens.Count == 0)
                return null;

            List<ViewToken> output = new List<ViewToken>();

            // A copy is consumed because ReadNext and ReadParenRegion remove tokens from, or
            // replace, the list they are given.
            List<Token> remainder = new List<Token>(tokens);
            while (remainder.Count > 0)
                output.Add(ReadNext(ref remainder, ref output));

            MakeConnections(ref output);

            // One root is returned unwrapped. Several leftover roots, such as two adjacent values
            // with no operator between them, are kept together in a list token.
            if (output.Count == 1)
                return output[0];
            else
                return new ListViewToken(output);
        }

        private static ViewToken ReadNext(ref List<Token> input, ref List<ViewToken> output)
        {
            if (input == null || input.Count == 0)
                return null;

            Token token = input[0];

            // Matching closing parens are consumed by ReadParenRegion, so only an unmatched one
            // reaches the next branch.
            if (token is OpenParenToken)
                return ReadParenRegion(ref input);
            else if (token is CloseParenToken)
            {
                input.RemoveAt(0);
                // The tokens read so far are connected and wrapped in a paren that shows only its
                // right side. Output is cleared, so once the caller adds the wrapper it is the
                // sole first element.
                MakeConnections(ref output);
                if (output.Count == 0)
                    return new ParenViewToken(null, false, true);
                else if (output.Count == 1)
                {
                    var paren = new ParenViewToken(output[0], false, true);
                    output.Clear();
                    return paren;
                }
                else
                {
                    var paren = new ParenViewToken(new ListViewToken(new List<ViewToken>(output)), false, true);
                    output.Clear();
                    return paren;
                }
            }
            else if (token is ConstantToken)
            {
                input.RemoveAt(0);
                return new ConstantViewToken(token.TextRepresentation);
            }
            else if (token is VariableToken)
            {
                input.RemoveAt(0);
                return new VariableViewToken(token.TextRepresentation);
            }
            else if (token is UnknownTextToken)
            {
                input.RemoveAt(0);
                return new UnknownConstantViewToken(token.TextRepresentation);
            }
            else if (token is FunctionToken)
            {
                input.RemoveAt(0);
                // The function's argument is the single next view token, typically a parenthesised
                // group.
                return new FunctionViewToken(ReadNext(ref input, ref output), token.TextRepresentation);
            }
            else if (token is UnaryOperator)
            {
                input.RemoveAt(0);
                return new RightConnectorViewToken(ReadNext(ref input, ref output), token.TextRepresentation);
            }
            else if (token == Token.ExponentOperator)
            {
                input.RemoveAt(0);
                // Both sides stay null here; MakeConnections fills them from neighbouring tokens.
                return new SuperscriptViewToken(null, null);
            }
            else if (token == Token.Division)
            {
                input.RemoveAt(0);
                return new FractionViewToken(null, null);
            }
            else if (token == Token.Multiplication)
            {
                input.RemoveAt(0);
                return new ConnectorViewToken(null, null, FormulaEditorControlResources.MultiplicationDotOperator);
            }
            else if (token is OperatorToken)
            {
                // Unary, exponent, division and multiplication tokens are OperatorToken too, so
                // moving this test earlier would turn them into plain connectors.
                input.RemoveAt(0);
                return new ConnectorViewToken(null, null, token.TextRepresentation);
            }
            else if (token is ArgumentSeparatorToken)
            {
                input.RemoveAt(0);
                // A separator becomes a connector joining the neighbouring arguments.
                return new ConnectorViewToken(null, null, token.TextRepresentation);
            }
            else
                throw new ArgumentException("Input contained unsupported tokens.  Type=[" + token.GetType().ToString() + "]", "input");
        }

        private static ParenViewToken ReadParenRegion(ref List<Token> input)
        {
            bool hasLeftParen = false;
            bool hasRightParen = false;
            int inputIndex = 0;
            int outputBegin = 0;

            //handle presence of paren
            if (input[0] is OpenParenToken)
            {
                hasLeftParen = true;
                inputIndex++;
                outputBegin = 1;
            }

            //determine output range
            int parenCount = 1;
            // Stops one past the matching close paren, or at input.Count when none exists.
            for (; parenCount > 0 && inputIndex < input.Count; inputIndex++)
            {
                if (input[inputIndex] is OpenParenToken)
                    parenCount++;
                else if (input[inputIndex] is CloseParenToken)
                    parenCount--;
            }

            // For ( a + b ) c at indices 0 to 5, inputIndex ends at 5, and outputEnd becomes 4 and
            // then 3 here, so the inner range is indices 1 to 3.
            int outputEnd = inputIndex - 1;

            //handle presence of paren
            if (parenCount == 0)
            {
                hasRightParen = true;
                outputEnd--;
            }

            // For an empty pair ( ) the range has length zero, so ReadRegion returns null and the
            // paren has no content. Without a close paren, the range runs to the end of input.
            List<Token> output = input.GetRange(outputBegin, outputEnd - outputBegin + 1);
            ParenViewToken result = new ParenViewToken(ReadRegion(output), hasLeftParen, hasRightParen);

            // Replaces the caller's list with the tokens after the group.
            input = input.GetRange(inputIndex, input.Count - inputIndex);

            return result;
        }

        private static void MakeConnections(ref List<ViewToken> output)
        {
            //move indexer from end of list to beginning of list, this is necessary to maintain the proper layout for a formula with many 'components' and happens in two passes
            //first pass is to look for connections with the left hand side of the connector (must be assigned first but would invalidate indexer locations if removed too early)
            for (int i = output.Count - 1; i >= 0; i--)
            {
                // Scanning right to left groups chained exponents from the right: for a ^ b ^ c,
                // b^c is built first and then becomes the exponent of a.
                if (output[i] is SuperscriptViewToken)
                {
                    SuperscriptViewToken superscript = (SuperscriptViewToken)output[i];
                    // A missing neighbour, such as a trailing ^, leaves that side null.
                    if (i < output.Count - 1)
                    {
                        superscript.ExponentComponent = output[i + 1];
                        output.RemoveAt(i + 1);
                    }
                    if (i > 0)
                    {
                        superscript.BaseComponent = output[i - 1];
                        output.RemoveAt(i - 1);
                        // Keeps i on the superscript after its left neighbour is removed, so the
                        // loop's decrement moves past it.
                        i--;
                    }
                }
            }

            //second pass is to look for connections with the right hand side of the connector
            for (int i = 0; i < output.Count; i++)
            {
                // Fractions group left to right, so a / b / c gives (a/b)/c. Because superscripts
                // are already joined, a whole power can become a numerator or denominator.
                if (output[i] is FractionViewToken)
                {
                    FractionViewToken fraction = (FractionViewToken)output[i];
                    if (i < output.Count - 1)
                    {
                        fraction.Denominator = output[i + 1];
                        output.RemoveAt(i + 1);
                    }
                    if (i > 0)
                    {
                        fraction.Numerator = output[i - 1];
                        output.RemoveAt(i - 1);
                        i--;
                    }
                }
            }

            // The remaining connectors chain strictly left to right, with no precedence among
            // them: for a + b * c, the multiplication's left side is the connector a + b.
            for (int i = 0; i < output.Count; i++)
            {
                if (output[i] is ConnectorViewToken)
                {
                    ConnectorViewToken connector = (ConnectorViewToken)output[i];
                    if (i < output.Count - 1)
                    {
                        connector.Right = output[i + 1];
                        output.RemoveAt(i + 1);
                    }
                    if (i > 0)
                    {
                        connector.Left = output[i - 1];
                        output.RemoveAt(i - 1);
                        // After both removals the connector sits at i - 1. This decrement plus the
                        // loop's increment resumes at the token after it.
                        i--;
                    }
                }
            }
        }
    }
}
