/*
 * Turns formula text into tokens, checks them, converts them to reverse Polish notation and
 * evaluates the result against variable values. Parse splits text into entries of Token.TokenSet,
 * numeric constants and runs of unknown text. Validate runs a series of token checks, converts to
 * RPN with a shunting-yard pass, then does a dry-run evaluation with every variable set to NaN, so
 * argument checks on constant inputs fail early. The token list, the RPN queue and a validation
 * flag are cached per instance and cleared whenever FormulaText is assigned. The public Evaluate
 * validates first when the flag is unset, then runs the cached RPN with real values; errors travel
 * as FormulaParsingException and come back as a message with a false or null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velvilia.WavefrontToolkit.FormulaHandling
{
    public class FormulaHandler
    {
        private string _FormulaText;
        public string FormulaText
        {
            get { return _FormulaText; }
            // Assigning clears the cached tokens, the RPN queue and the validation flag, so the
            // next Evaluate revalidates the new text instead of running the old formula's RPN.
            set
            {
                _FormulaText = value;
                _TokenizedFormula = null;
                _RPNFormula = null;
                _HasValidationPassed = false;
            }
        }

        /// <summary>
        /// Filled by Validate as soon as parsing succeeds, even if a later check fails; _RPNFormula
        /// is filled only once every token check has passed.
        /// </summary>
        private List<Token> _TokenizedFormula;
        private Queue<Token> _RPNFormula;
        /// <summary>
        /// True only after a complete Validate, dry run included; Evaluate skips revalidation when
        /// it is set, so it must be cleared whenever the cached RPN may be stale.
        /// </summary>
        private bool _HasValidationPassed;

        public FormulaHandler(string formula)
        {
            // Goes through the property setter so the caches start out cleared.
            FormulaText = formula;
        }

        /// <summary>
        /// Validates the formula using the given list of variable names and places a detailed
        /// error message in "errorMessage" if validation fails.
        /// </summary>
        /// <param name="variables">List of variables. All variables names in the formula must be present in this list in order for the formula to be valid.</param>
        /// <param name="errorMessage">Populated with a detailed error message if validation fails.</param>
        /// <returns>True if the formula is valid, false otherwise.</returns>
        public bool Validate(List<string> variables, out string errorMessage)
        {
            // Convert the given variable names to VariableTokens and validate.
            List<VariableToken> varTokens = new List<VariableToken>();
            // Each name is run through Parse and must come back as exactly one VariableToken,
            // which Parse only produces from a TokenSet entry; a name that yields extra tokens or
            // unknown text is rejected. A rejected name throws rather than returning false, and
            // the list must not be null, unlike the other overload, which treats null as empty.
            foreach (string varName in variables)
            {
                List<Token> parsedTokens = Parse(varName);
                if (parsedTokens.Count != 1 || !(parsedTokens[0] is VariableToken))
                {
                    throw new FormulaParsingException("Unsupported variable specified. ["+varName+"]");
                }
                varTokens.Add(parsedTokens[0] as VariableToken);
            }

            return Validate(varTokens, out errorMessage);
        }

        /// <summary>
        /// Validates the formula using the given list of variables and places a detailed
        /// error message in "errorMessage" if validation fails.
        /// </summary>
        /// <param name="variables">List of variables. All variables in the formula must be present in this list in order for the formula to be valid.</param>
        /// <param name="errorMessage">Populated with a detailed error message if validation fails.</param>
        /// <returns>True if the formula is valid, false otherwise.</returns>
        public bool Validate(List<VariableToken> variables, out string errorMessage)
        {
            // Both the out value and the flag are reset first, so a failed run leaves the handler
            // unvalidated even if an earlier run had passed.
            errorMessage = null;
            _HasValidationPassed = false;

            try
            {
                // Parse sits inside the try, so a malformed number such as "1.2.3" comes back as a
                // false result with its message.
                _TokenizedFormula = Parse(FormulaText);

                // Check for unknown tokens.
                if (ContainsUnknownTokens(_TokenizedFormula, out Token errorToken))
                {
                    errorMessage = FormulaHandlingResources.UnknownTokenError + " [" + errorToken.TextRepresentation + "]";
                    return false;
                }

                // Check for consecutive argument separators.
                if (ContainsConsecutiveArgumentSeparators(_TokenizedFormula))
                {
                    errorMessage = FormulaHandlingResources.SeparatorError;
                    return false;
                }

                // Check for unsupported variables.
                variables = variables ?? new List<VariableToken>();
                // Membership uses VariableToken equality through List.Contains; a null list was
                // replaced by an empty one just above, so any variable in the formula then fails
                // here.
                if (ContainsUnsupportedVariables(_TokenizedFormula, variables, out errorToken))
                {
                    errorMessage = FormulaHandlingResources.UnexpectedVariableError + " [" + errorToken.TextRepresentation + "]";
                    return false;
                }

                // Check for paren mismatches.
                if (ContainsMismatchedParentheses(_TokenizedFormula))
                {
                    errorMessage = FormulaHandlingResources.ParenError;
                    return false;
                }

                // Convert from infix to reverse polish notation.
                _RPNFormula = ToRPN(_TokenizedFormula);

                // Find any constants that cause exceptions to be thrown when evaluated.
                // Also for arguments in functions.
                Dictionary<VariableToken, double> bogusVariables = null;
                if (variables != null)
                {
                    // Every allowed variable is mapped to NaN; the dry run replaces each looked-up
                    // value with NaN anyway, so only the keys matter here.
                    bogusVariables = new Dictionary<VariableToken, double>();
                    foreach (VariableToken token in variables)
                    {
                        bogusVariables.Add(token, double.NaN);
                    }
                }

                // The dry run gets a copy because Evaluate dequeues tokens, and emptying the
                // cached _RPNFormula would leave later evaluations with nothing to run. Any
                // FormulaParsingException from argument checks, operand counts or leftover values
                // lands in the catch below.
                Evaluate(new Queue<Token>(_RPNFormula), bogusVariables, true);
                // Set only after the dry run completes, so Evaluate can reuse _RPNFormula without
                // redoing these checks.
                _HasValidationPassed = true;

                return true;
            }
            catch (FormulaParsingException e)
            {
                errorMessage = e.Message;
                return false;
            }
        }


        /// <summary>
        /// Returns the formula's value for the given variable values, or null with errorMessage set
        /// when validation or evaluation fails. Before validation has passed, it validates against
        /// the dictionary's keys, a null dictionary meaning no variables. Once it has passed, the
        /// keys are not rechecked, so a variable missing from a later dictionary shows up as an
        /// undefined-variable message from the evaluation step.
        /// </summary>
        public double? Evaluate(Dictionary<VariableToken, double> variables, out string errorMessage)
        {
            double? result = null;
            errorMessage = null;

            // If validation hasn't passed already, attempt to validate now.
            if (!_HasValidationPassed && !Validate(variables == null ? null : new List<VariableToken>(variables.Keys), out errorMessage))
            {
                return null;
            }

            try
            {
                // A fresh copy again, keeping the cached queue intact for repeated calls.
                result = Evaluate(new Queue<Token>(_RPNFormula), variables);
            }
            catch (FormulaParsingException e)
            {
                errorMessage = e.Message;
            }

            return result;
        }

        /// <summary>
        /// Parses a raw formula and produces a sequence of tokens.
        /// </summary>
        /// <param name="formula">Formula to parse.</param>
        /// <returns>Tokenized formula.</returns>
        public static List<Token> Parse(string formula)
        {
            List<Token> retVal = new List<Token>();
            // Every branch advances inputIndex, by the length of a whitespace run, a matched token
            // or a number, or by one unknown character, so the loop always ends.
            for (int inputIndex = 0; inputIndex < formula.Length; )
            {
                string formulaSubstring = formula.Substring(inputIndex);

                string whitespace = new string(formulaSubstring.TakeWhile(c => char.IsWhiteSpace(c)).ToArray());
                if (whitespace != String.Empty)
                {
                    inputIndex += whitespace.Length;

                    // All consecutive unknown tokens will be joined together into one token.
                    UnknownTextToken last = retVal.Count > 0 ? retVal[retVal.Count - 1] as UnknownTextToken : null;
                    // Whitespace never becomes a token of its own; it is kept only inside an
                    // unknown-text run, so two unknown words separated by a space are reported as
                    // one token.
                    if (last != null)
                    {
                        retVal[retVal.Count - 1] = new UnknownTextToken(last.TextRepresentation + whitespace);
                    }

                    continue;
                }

                // Parse operators & parens
                bool wasTokenFound = false;
                // TokenSet is scanned in order and the first prefix match wins, so where one
                // token's text begins another's, whichever is listed first is taken. Matching
                // ignores case under the current culture.
                foreach (Token token in Token.TokenSet)
                {
                    if (formulaSubstring.StartsWith(token.TextRepresentation, true, System.Globalization.CultureInfo.CurrentCulture))
                    {
                        retVal.Add(token);
                        inputIndex += token.TextRepresentation.Length;
                        wasTokenFound = true;
                        break;
                    }
                }

                if (wasTokenFound)
                {
                    continue;
                }

                // Parse number constants.
                string numberStr = new string(formulaSubstring.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
                // Digits and dots are gathered greedily and parsed with the invariant culture, so
                // '.' is the only decimal mark: "2.5" gives 2.5 and "5." gives 5, while "1.2.3"
                // cannot parse and throws NumberFormatError. A comma is never taken as part of a
                // number.
                if (numberStr != string.Empty)
                {
                    if (!double.TryParse(numberStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value))
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.NumberFormatError + " [" + numberStr + "]");
                    }
                    retVal.Add(new ConstantToken(value));
                    inputIndex += numberStr.Length;
                    continue;
                }

                // Parse unknown token.
                UnknownTextToken lastToken = null;

                // A character that matches nothing starts a new unknown token or extends one
                // directly before it, so a run of such characters becomes a single
                // UnknownTextToken.
                if (retVal.Count > 0)
                {
                    lastToken = retVal[retVal.Count - 1] as UnknownTextToken;
                }

                if (lastToken == null)
                {
                    retVal.Add(new UnknownTextToken(formulaSubstring.Substring(0, 1)));
                }
                else
                {
                    retVal[retVal.Count - 1] = new UnknownTextToken(lastToken.TextRepresentation + formulaSubstring.Substring(0, 1));
                }

                // Exactly one character is consumed, since the next one may start a known token.
                ++inputIndex;
            }

            // Correct any unary operators.
            for (int i = 0; i < retVal.Count; i++)
            {
                // A minus becomes negation when nothing precedes it or it follows an opening
                // paren, an argument separator or any OperatorToken: in "(-3)" it becomes
                // NegationOperator, in "4-2" it stays subtraction because a constant precedes it.
                // Only Subtraction is rewritten.
                if (retVal[i] == Token.Subtraction)
                {
                    if (i == 0 || retVal[i - 1] == Token.OpeningParen || retVal[i - 1] is ArgumentSeparatorToken || retVal[i - 1] is OperatorToken)
                    {
                        retVal[i] = Token.NegationOperator;
                    }
                }
            }


            return retVal;
        }

        /// <summary>
        /// Converts infix tokens to RPN with a shunting-yard pass: operands go straight to the
        /// output, while operators, functions and opening parens wait on the stack.
        /// expectingOperand tracks whether the next token must start an operand, which rejects
        /// sequences such as "2 3" or a separator right after an opening paren. Example: "f(1,
        /// 2+3)" becomes 1 2 3 + f.
        /// </summary>
        private static Queue<Token> ToRPN(List<Token> input)
        {
            Queue<Token> outputQueue = new Queue<Token>();
            Stack<Token> stack = new Stack<Token>();
            // Starts true, so a formula may not open with a binary operator, separator or closing
            // paren.
            bool expectingOperand = true;

            foreach (Token token in input)
            {
                if (token is ConstantToken)
                {
                    if (!expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.ExtraOperandsError + " [" + token.TextRepresentation + "]");
                    }
                    outputQueue.Enqueue(token);
                    expectingOperand = false;
                }
                else if (token is VariableToken)
                {
                    if (!expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.ExtraOperandsError + " [" + token.TextRepresentation + "]");
                    }
                    outputQueue.Enqueue(token);
                    expectingOperand = false;
                }
                else if (token is ArgumentSeparatorToken)
                {
                    // A separator must follow a finished operand. It then pops pending operators
                    // down to the enclosing '(', which stays on the stack; reaching the bottom
                    // means the separator is not inside any parentheses, as in "1, 2".
                    if (expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.MissingOperandError + " [" + token.TextRepresentation + "]");
                    }

                    while (true)
                    {
                        if (stack.Count == 0)
                        {
                            throw new FormulaParsingException(FormulaHandlingResources.SeparatorOrParenError);
                        }
                        if (stack.Peek() is OpenParenToken)
                        {
                            break;
                        }
                        // pop the O off
                        outputQueue.Enqueue(stack.Pop());
                    }
                    expectingOperand = true;
                }
                else if (token is UnaryOperator)
                {
                    // A prefix operator is pushed without popping anything, since its operand has
                    // not been read yet. Branches are tested top to bottom, so a token that is
                    // both a UnaryOperator and an OperatorToken is handled here.
                    if (!expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.ExtraOperandsError + " [" + token.TextRepresentation + "]");
                    }
                    stack.Push(token);
                    expectingOperand = true;
                }
                else if (token is OperatorToken operatorToken)
                {
                    if (expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.MissingOperandError + " [" + token.TextRepresentation + "]");
                    }

                    // Pops stacked operators of higher precedence, or of equal precedence when the
                    // incoming operator is left-associative, so "a op b op c" becomes a b op c op,
                    // meaning (a op b) op c. A right-associative operator of equal precedence
                    // leaves the stacked one in place, so the rightmost is applied first. Anything
                    // on the stack that is not an OperatorToken stops the popping.
                    while (true)
                    {
                        if (stack.Count == 0)
                        {
                            break;
                        }
                        OperatorToken stackToken = stack.Peek() as OperatorToken;
                        if (
                            stackToken != null &&
                            (
                            operatorToken.Associativity == OperatorToken.AssociativityEnum.Left && operatorToken.Precedence <= stackToken.Precedence ||
                            operatorToken.Associativity == OperatorToken.AssociativityEnum.Right && operatorToken.Precedence < stackToken.Precedence
                            )
                            )
                        {
                            outputQueue.Enqueue(stack.Pop());
                        }
                        else
                        {
                            break;
                        }
                    }
                    stack.Push(operatorToken);
                    expectingOperand = true;
                }
                else if (token is FunctionToken)
                {
                    // A function must stand where an operand could start, and waits on the stack
                    // until its closing paren.
                    if (!expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.ExtraOperandsError + " [" + token.TextRepresentation + "]");
                    }
                    stack.Push(token);
                    expectingOperand = true;
                }
                else if (token is OpenParenToken)
                {
                    if (!expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.ExtraOperandsError + " [" + token.TextRepresentation + "]");
                    }
                    stack.Push(token);
                    expectingOperand = true;
                }
                else if (token is CloseParenToken)
                {
                    // Rejects an empty or dangling argument such as "f()" or "(1,)". It then moves
                    // tokens to the output down to the matching '(', which is dropped; a function
                    // just below it is emitted at once, so its arguments come before it in the
                    // output.
                    if (expectingOperand)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.MissingOperandError + " [" + token.TextRepresentation + "]");
                    }

                    while (true)
                    {
                        if (stack.Count == 0)
                        {
                            throw new FormulaParsingException(FormulaHandlingResources.ParenError);
                        }
                        Token stackToken = stack.Pop();
                        if (stackToken is OpenParenToken)
                        {
                            break;
                        }
                        else
                        {
                            outputQueue.Enqueue(stackToken);
                        }
                    }

                    if (stack.Count > 0 && stack.Peek() is FunctionToken)
                    {
                        outputQueue.Enqueue(stack.Pop());
                    }

                    // The closed group counts as a complete operand.
                    expectingOperand = false;
                }
                else
                {
                    throw new FormulaParsingException(FormulaHandlingResources.UnknownTokenError + " [" + token.TextRepresentation + "]");
                }
            }

            // Drains the stack; a leftover '(' means it was never closed. A function written
            // without parentheses is emitted here, so "f 2" becomes 2 f.
            while (stack.Count > 0)
            {
                Token stackToken = stack.Pop();
                if (stackToken is OpenParenToken || stackToken is CloseParenToken)
                {
                    throw new FormulaParsingException(FormulaHandlingResources.ParenError);
                }
                outputQueue.Enqueue(stackToken);
            }

            return outputQueue;
        }

        /// <summary>
        /// Runs an RPN queue on a value stack and consumes the queue. Constants and variable values
        /// are pushed; each FunctionBaseToken pops its Operands count and pushes one result. In a
        /// dry run every variable reads as NaN, arguments go through ValidateArgs, and a function
        /// with any NaN argument yields NaN instead of being called, so only the parts made purely
        /// of constants are computed.
        /// </summary>
        private static double Evaluate(Queue<Token> formula, Dictionary<VariableToken, double> variables, bool dryRun = false)
        {
            Stack<double> evaluationStack = new Stack<double>();
            while (formula.Count > 0)
            {
                Token currentToken = formula.Dequeue();

                if (currentToken is ConstantToken tok)
                {
                    evaluationStack.Push(tok.Value);
                }
                else if (currentToken is VariableToken variableToken)
                {
                    // With no dictionary, or with the key absent, a variable is undefined;
                    // VariableToken equality decides the lookup.
                    if (variables == null)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.UndefinedVariableError + " [" + currentToken.TextRepresentation + "]");
                    }
                    double value;
                    try
                    {
                        value = variables[variableToken];
                    }
                    catch (KeyNotFoundException)
                    {
                        throw new FormulaParsingException(FormulaHandlingResources.UndefinedVariableError + " [" + currentToken.TextRepresentation + "]");
                    }
                    // The value is still looked up before being replaced, so an undeclared
                    // variable fails even in a dry run.
                    if (dryRun)
                    {
                        value = double.NaN;
                    }
                    evaluationStack.Push(value);
                }
                else if (currentToken is FunctionBaseToken function)
                {
                    // Too few values means a function got fewer arguments than it takes, or an
                    // operator lacks an operand; for example, a trailing binary operator arrives
                    // here with one value on the stack.
                    if (evaluationStack.Count < function.Operands)
                    {
                        if (currentToken is FunctionToken)
                        {
                            throw new FormulaParsingException(FormulaHandlingResources.FunctionArgError + " [" + currentToken.TextRepresentation + "]");
                        }
                        else
                        {
                            throw new FormulaParsingException(FormulaHandlingResources.MissingOperandError + " [" + currentToken.TextRepresentation + "]");
                        }
                    }
                    double[] operands = new double[function.Operands];

                    bool hasNaNArgs = false;
                    // Values come off the stack last-pushed first, so operands[0] holds the
                    // rightmost argument: for RPN 5 2 op, operands is {2, 5}.
                    for (int j = 0; j < operands.Length; j++)
                    {
                        operands[j] = evaluationStack.Pop();
                        if (double.IsNaN(operands[j]))
                        {
                            hasNaNArgs = true;
                        }
                    }

                    if (dryRun)
                    {
                        string errorMessage;
                        // In a dry run ValidateArgs sees NaN for any argument that depends on a
                        // variable, and real values for constant arguments.
                        if (!function.ValidateArgs(out errorMessage, operands))
                        {
                            throw new FormulaParsingException(errorMessage);
                        }
                    }

                    // NaN from a variable spreads upward. A call on constants only, such as f(2),
                    // is computed, so any call enclosing it checks a real result.
                    if (dryRun && hasNaNArgs)
                    {
                        evaluationStack.Push(double.NaN);
                    }
                    else
                    {
                        evaluationStack.Push(function.Function(operands));
                    }
                }
            }
            // Exactly one value must remain. An empty formula leaves none, and surplus arguments
            // leave extras: if f takes one operand, "f(1, 2)" runs as 1 2 f, leaving 1 and f(2),
            // and fails here.
            if (evaluationStack.Count != 1)
            {
                throw new FormulaParsingException(FormulaHandlingResources.ExtraOperandsError);
            }

            return evaluationStack.Pop();
        }

        /// <summary>
        /// Determines if the given formula contains any unknown tokens.
        /// </summary>
        /// <param name="formula">Formula to consider.</param>
        /// <param name="errorToken">Populated with the first unknown token found.</param>
        /// <returns>True if there are unknown tokens present, false otherwise.</returns>
        private static bool ContainsUnknownTokens(List<Token> formula, out Token errorToken)
        {
            foreach (Token token in formula)
            {
                if (token is UnknownTextToken)
                {
                    errorToken = token;
                    return true;
                }
            }
            errorToken = null;
            return false;
        }

        /// <summary>
        /// Determines if the given formula contains any unsupported variables.
        /// </summary>
        /// <param name="formula">Formula to consider</param>
        /// <param name="variables">List of allowed variables.</param>
        /// <param name="errorToken">Populated with the first unsupported variable found.</param>
        /// <returns>True if there are unsupported tokens present, false otherwise.</returns>
        private static bool ContainsUnsupportedVariables(List<Token> formula, List<VariableToken> variables, out Token errorToken)
        {
            foreach (Token token in formula)
            {
                if (token is VariableToken)
                {
                    // Only VariableTokens are examined; a name that matches nothing is an
                    // UnknownTextToken and is reported by the unknown-token check that runs before
                    // this one.
                    if (!variables.Contains((VariableToken)token))
                    {
                        errorToken = token;
                        return true;
                    }
                }
            }
            errorToken = null;
            return false;
        }

        /// <summary>
        /// Determines if the given formula has consecutive argument separators.
        /// </summary>
        /// <param name="formula">Formula to consider</param>
        /// <returns>True if consecutive argument separators are present, false otherwise.</returns>
        private static bool ContainsConsecutiveArgumentSeparators(List<Token> formula)
        {
            // Starts at 1 to compare each token with the one before it; whitespace leaves no
            // token, so "1, ,2" is caught too.
            for (int i = 1; i < formula.Count; i++)
            {
                if (formula[i] is ArgumentSeparatorToken && formula[i-1] is ArgumentSeparatorToken)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if the given formula has mismatched parentheses.
        /// </summary>
        /// <param name="formula">Formula to consider</param>
        /// <returns>True if mismatched parentheses are found, false  otherwise.</returns>
        private static bool ContainsMismatchedParentheses(List<Token> formula)
        {
            // A running balance: dropping below zero catches a close before its open, as in ")(",
            // which has equal counts but returns true at the first ')'.
            int parenCount = 0;
            for (int i = 0; i < formula.Count; i++)
            {
                if (formula[i] is OpenParenToken)
                {
                    parenCount++;
                }
                if (formula[i] is CloseParenToken)
                {
                    parenCount--;
                    if (parenCount < 0)
                    {
                        return true;
                    }
                }
            }
            // A non-zero final balance means an opening paren was never closed.
            if (parenCount != 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Carries every parse, validation and evaluation error. Validate and the public Evaluate catch
    /// it and return its message; Parse and the string overload of Validate let it reach their
    /// callers.
    /// </summary>
    [Serializable()]
    internal class FormulaParsingException : Exception
    {
        public FormulaParsingException(string message) : base(message)
        {
        }
    }
}
