/*
 * Defines the formula tree as plain data nodes: leaves hold display text, and inner nodes hold
 * child tokens plus any operator or function text. The node types carry no behaviour, and the
 * layout panels bind to them by property name, so ParenView depends on Content, OpenParen and
 * CloseParen, and SuperscriptView depends on BaseComponent and ExponentComponent. No property
 * raises change notifications, so a binding reads a value when the token is attached and does not
 * see later assignments.
 */
using System.Collections.Generic;

namespace Velvilia.WavefrontToolkit.FormulaEditor.FormulaView
{
    /// <summary>
    /// A common base that lets any node type sit in a child slot; it holds no data.
    /// </summary>
    public class ViewToken
    {
        public ViewToken()
        {
        }
    }

    public class ConstantViewToken : ViewToken
    {
        public string Text { get; set; }
        public ConstantViewToken(string text)
        {
            Text = text;
        }
    }

    public class UnknownConstantViewToken : ViewToken
    {
        public string Text { get; set; }
        public UnknownConstantViewToken(string text)
        {
            Text = text;
        }
    }

    public class VariableViewToken : ViewToken
    {
        public string Text { get; set; }
        public VariableViewToken(string text)
        {
            Text = text;
        }
    }

    /// <summary>
    /// Joins the Left and Right subtrees with the connector Text.
    /// </summary>
    public class ConnectorViewToken : ViewToken
    {
        public ViewToken Left { get; set; }
        public ViewToken Right { get; set; }
        public string Text { get; set; }

        public ConnectorViewToken(ViewToken left, ViewToken right, string text)
        {
            Left = left;
            Right = right;
            Text = text;
        }
    }

    /// <summary>
    /// Holds Text with a single right-hand operand.
    /// </summary>
    public class RightConnectorViewToken : ViewToken
    {
        public ViewToken Right { get; set; }
        public string Text { get; set; }

        public RightConnectorViewToken(ViewToken right, string text)
        {
            Right = right;
            Text = text;
        }
    }

    public class FunctionViewToken : ViewToken
    {
        public string Text { get; set; }
        public ViewToken Content { get; set; }

        public FunctionViewToken(ViewToken content, string text)
        {
            Content = content;
            Text = text;
        }
    }

    public class ParenViewToken : ViewToken
    {
        public ViewToken Content { get; set; }
        public bool CloseParen { get; set; }
        public bool OpenParen { get; set; }

        /// <summary>
        /// The arguments come as open then close, the reverse of the order in which the properties
        /// are declared.
        /// </summary>
        public ParenViewToken(ViewToken content, bool openParen, bool closeParen)
        {
            Content = content;
            OpenParen = openParen;
            CloseParen = closeParen;
        }

    }

    public class FractionViewToken : ViewToken
    {
        public ViewToken Numerator { get; set; }
        public ViewToken Denominator { get; set; }

        public FractionViewToken(ViewToken numerator, ViewToken denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }
    }

    public class SuperscriptViewToken : ViewToken
    {
        public ViewToken BaseComponent { get; set; }
        public ViewToken ExponentComponent { get; set; }

        public SuperscriptViewToken(ViewToken baseComponent, ViewToken exponentComponent)
        {
            BaseComponent = baseComponent;
            ExponentComponent = exponentComponent;
        }
    }

    public class ListViewToken : ViewToken
    {
        /// <summary>
        /// The caller's list is stored rather than copied, so later changes to that list show up in
        /// this token.
        /// </summary>
        public List<ViewToken> Children { get; set; }
        public ListViewToken(List<ViewToken> children)
        {
            Children = children;
        }
    }
}
