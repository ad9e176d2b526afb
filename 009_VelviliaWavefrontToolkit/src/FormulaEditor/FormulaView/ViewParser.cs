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

            List<Token> remainder = new List<Token>(tokens);
            while (remainder.Count > 0)
                output.Add(ReadNext(ref remainder, ref output));

            MakeConnections(ref output);

            if (output.Count == 1)
                return output[0];
            else
                return new ListViewToken(output);
        }

        private static ViewToken ReadNext(ref List<Token> input, ref List<ViewToken> output)
        {
            if (input == null || input.Count == 0)
                return null;

            Token t = input[0];

            if (t is OpenParenToken)
                return ReadParenRegion(ref input);
            else if (t is CloseParenToken)
            {
                input.RemoveAt(0);
                MakeConnections(ref output);
                if (output.Count == 0)
                    return new ParenViewToken(null, false, true);
                else if (output.Count == 1)
                {
                    var pvt = new ParenViewToken(output[0], false, true);
                    output.Clear();
                    return pvt;
                }
                else
                {
                    var pvt = new ParenViewToken(new ListViewToken(new List<ViewToken>(output)), false, true);
                    output.Clear();
                    return pvt;
                }
            }
            else if (t is ConstantToken)
            {
                input.RemoveAt(0);
                return new ConstantViewToken(t.TextRepresentation);
            }
            else if (t is VariableToken)
            {
                input.RemoveAt(0);
                return new VariableViewToken(t.TextRepresentation);
            }
            else if (t is UnknownTextToken)
            {
                input.RemoveAt(0);
                return new UnknownConstantViewToken(t.TextRepresentation);
            }
            else if (t is FunctionToken)
            {
                input.RemoveAt(0);
                return new FunctionViewToken(ReadNext(ref input, ref output), t.TextRepresentation);
            }
            else if (t is UnaryOperator)
            {
                input.RemoveAt(0);
                return new RightConnectorViewToken(ReadNext(ref input, ref output), t.TextRepresentation);
            }
            else if (t == Token.ExponentOperator)
            {
                input.RemoveAt(0);
                return new SuperscriptViewToken(null, null);
            }
            else if (t == Token.Division)
            {
                input.RemoveAt(0);
                return new FractionViewToken(null, null);
            }
            else if (t == Token.Multiplication)
            {
                input.RemoveAt(0);
                return new ConnectorViewToken(null, null, FormulaEditorControlResources.MultiplicationDotOperator);
            }
            else if (t is OperatorToken)
            {
                input.RemoveAt(0);
                return new ConnectorViewToken(null, null, t.TextRepresentation);
            }
            else if (t is ArgumentSeparatorToken)
            {
                input.RemoveAt(0);
                return new ConnectorViewToken(null, null, t.TextRepresentation);
            }
            else
                throw new ArgumentException("Input contained unsupported tokens.  Type=[" + t.GetType().ToString() + "]", "input");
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
            for (; parenCount > 0 && inputIndex < input.Count; inputIndex++)
            {
                if (input[inputIndex] is OpenParenToken)
                    parenCount++;
                else if (input[inputIndex] is CloseParenToken)
                    parenCount--;
            }

            int outputEnd = inputIndex - 1;

            //handle presence of paren
            if (parenCount == 0)
            {
                hasRightParen = true;
                outputEnd--;
            }

            List<Token> output = input.GetRange(outputBegin, outputEnd - outputBegin + 1);
            ParenViewToken result = new ParenViewToken(ReadRegion(output), hasLeftParen, hasRightParen);

            input = input.GetRange(inputIndex, input.Count - inputIndex);

            return result;
        }

        private static void MakeConnections(ref List<ViewToken> output)
        {
            //move indexer from end of list to beginning of list, this is necessary to maintain the proper layout for a formula with many 'components' and happens in two passes
            //first pass is to look for connections with the left hand side of the connector (must be assigned first but would invalidate indexer locations if removed too early)
            for (int i = output.Count - 1; i >= 0; i--)
            {
                if (output[i] is SuperscriptViewToken)
                {
                    SuperscriptViewToken svt = (SuperscriptViewToken)output[i];
                    if (i < output.Count - 1)
                    {
                        svt.ExponentComponent = output[i + 1];
                        output.RemoveAt(i + 1);
                    }
                    if (i > 0)
                    {
                        svt.BaseComponent = output[i - 1];
                        output.RemoveAt(i - 1);
                        i--;
                    }
                }
            }

            //second pass is to look for connections with the right hand side of the connector
            for (int i = 0; i < output.Count; i++)
            {
                if (output[i] is FractionViewToken)
                {
                    FractionViewToken fvt = (FractionViewToken)output[i];
                    if (i < output.Count - 1)
                    {
                        fvt.Denominator = output[i + 1];
                        output.RemoveAt(i + 1);
                    }
                    if (i > 0)
                    {
                        fvt.Numerator = output[i - 1];
                        output.RemoveAt(i - 1);
                        i--;
                    }
                }
            }

            for (int i = 0; i < output.Count; i++)
            {
                if (output[i] is ConnectorViewToken)
                {
                    ConnectorViewToken cvt = (ConnectorViewToken)output[i];
                    if (i < output.Count - 1)
                    {
                        cvt.Right = output[i + 1];
                        output.RemoveAt(i + 1);
                    }
                    if (i > 0)
                    {
                        cvt.Left = output[i - 1];
                        output.RemoveAt(i - 1);
                        i--;
                    }
                }
            }
        }
    }
}
