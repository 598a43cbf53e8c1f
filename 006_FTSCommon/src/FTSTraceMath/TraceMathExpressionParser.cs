/*
 * Turns a text formula over trace letters A to Z, numbers, operators and named functions into a
 * TraceMathIntermediateExpression tree by the shunting-yard method. Parse pulls tokens from
 * GetNextToken and pushes operands onto m_tempExpression. It holds operators, functions and open
 * brackets on m_operators until priority, a closing bracket or a separator sends them through
 * CreateOperatorFromTopOfStack, which combines the top one or two operands into a node via
 * CreateOperator and ParseOperator. Both stacks and the cursor are instance fields reset at the
 * start of each Parse. RTTraceMathFactory maps each RT_MATH_OPTION to a new TraceMath object with
 * notification turned off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Globalization;


namespace FTSTraceMath {
public class TraceMathExpressionParser {
private string m_stringToParse;
private char[] m_charArrayToParse;
/// <summary>
/// Index of the next unread character in m_charArrayToParse; GetNextToken moves it past each token
/// it returns.
/// </summary>
private uint m_curStringPosition;
private Stack<TraceMathIntermediateExpression.Expression> m_tempExpression;
private TraceMathIntermediateExpression m_expression;
private Stack<string> m_operators;
/// <summary>
/// Last token handed out; GetNextToken reads it to tell a binary minus from a negation.
/// </summary>
private string m_previousToken;
/// <summary>
/// Keys carry the opening bracket because GetNextToken folds a '(' straight after a letter run into
/// the token, and they are upper case because the input is upper-cased first. DERIVATIVE( and
/// DERIVATIVE_SG( map to the same operator.
/// </summary>
private Dictionary<string, TraceMathIntermediateExpression.Operator> m_unaryFunctionDictionary;
private Dictionary<string, TraceMathIntermediateExpression.Operator> m_binaryFunctionDictionary;
public TraceMathExpressionParser() {
m_unaryFunctionDictionary = new Dictionary<string, TraceMathIntermediateExpression.Operator>();
m_unaryFunctionDictionary.Add("LOG10(", TraceMathIntermediateExpression.Operator.LOG10_TRACE);
m_unaryFunctionDictionary.Add("LN(", TraceMathIntermediateExpression.Operator.LN_TRACE);
m_unaryFunctionDictionary.Add("EXP(", TraceMathIntermediateExpression.Operator.EXP_TRACE);
m_unaryFunctionDictionary.Add("SQRT(", TraceMathIntermediateExpression.Operator.SQRT_TRACE);
m_unaryFunctionDictionary.Add("MIN_HOLD(", TraceMathIntermediateExpression.Operator.MIN_HOLD);
m_unaryFunctionDictionary.Add("MAX_HOLD(", TraceMathIntermediateExpression.Operator.MAX_HOLD);
m_binaryFunctionDictionary = new Dictionary<string, TraceMathIntermediateExpression.Operator>();
m_binaryFunctionDictionary.Add("AVERAGE(", TraceMathIntermediateExpression.Operator.AVGERAGE_TRACE);
m_binaryFunctionDictionary.Add("DERIVATIVE(", TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_SG);
m_binaryFunctionDictionary.Add("DERIVATIVE_SG(", TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_SG);
m_binaryFunctionDictionary.Add("DERIVATIVE_FD(", TraceMathIntermediateExpression.Operator.DERIVATIVE_TRACE_FD);
m_binaryFunctionDictionary.Add("STITCH(", TraceMathIntermediateExpression.Operator.STITCH_TRACES);
}
/// <summary>
/// Example A+B*2: A and B become operands, '*' (priority 5) does not pop '+' (priority 4), and at
/// the end '*' is built first from B and 2, then '+' from A and that product.
/// </summary>
public virtual TraceMathIntermediateExpression Parse(string expr) {
if (null == expr)
throw new System.ArgumentNullException("TraceMathExpressionParser::Parse called with a null argument");
m_tempExpression = new Stack<TraceMathIntermediateExpression.Expression>();
m_operators = new Stack<string>();
SetParseString(expr);
string token = GetNextToken();
while (null != token) {
// A lone letter A to Z becomes a trace reference with index 0 to 25; longer letter runs fall
// through to the checks below.
if ((GetTraceIndex(token) >= 0)) {
m_tempExpression.Push(new TraceMathIntermediateExpression.Expression_Identifyer((ushort)GetTraceIndex(token)));
}
else {
float parsedValue = 0.0f;
// Parsed in the invariant culture, so the decimal mark is always '.'; a digit run the float parser
// rejects, such as 1.2.3, ends in the Unknown token error.
if (Single.TryParse(token, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue)) {
float value = float.Parse(token, CultureInfo.InvariantCulture);
m_tempExpression.Push(new TraceMathIntermediateExpression.Expression_Numeric(value));
}
else if ((IsFunction(token) || IsMathOperation(token))) {
// Pops while the operator on top binds at least as tightly as a left-associative token, or
// strictly more tightly than a right-associative one. A-B-C pops the first '-' at the second,
// giving (A-B)-C; 2^3^2 keeps both '^' on the stack, so it nests as 2^(3^2). A '(' or a function
// on top always stops the loop, since operators outrank functions and a function token is neither
// left nor right associative.
if ((0 < m_operators.Count)) {
do {
string o2 = m_operators.Peek();
bool o2IsOperator = (IsFunction(o2) || IsMathOperation(o2));
bool popLeftAssoc = (o2IsOperator && IsLeftAssoc(token) && (OperatorPriority(token) <= OperatorPriority(o2)));
bool popRightAssoc = (o2IsOperator && IsRightAssoc(token) && (OperatorPriority(token) < OperatorPriority(o2)));
if ((false == popLeftAssoc) && (false == popRightAssoc))
break;
CreateOperatorFromTopOfStack();
} while ((0 < m_operators.Count));
}
m_operators.Push(token);
}
else if (token.Equals("(")) {
m_operators.Push(token);
}
else if (token.Equals(")")) {
// An empty stack means no "(" can match, so a leading ")" is reported as a MathParseException
// before Peek.
if (0 == m_operators.Count)
throw new MathParseException("Mismatched parenthesis near location: " + m_stringToParse.Substring((int)m_curStringPosition));
string topOperator = m_operators.Peek();
// A function token counts as its own open bracket, so popping stops at it as well as at '('.
while ((false == topOperator.Equals("(") && false == IsFunction(topOperator))) {
try {
CreateOperatorFromTopOfStack();
topOperator = m_operators.Peek();
}
catch (Exception exc) {
// Reached when popping empties the stack before a bracket is found, so that Peek throws, or when
// building a node fails; the unread text after the ')' is quoted.
uint pos = m_curStringPosition;
throw new MathParseException(("Mismatched parenthesis near location: " + (m_stringToParse.Substring(((int)(pos)), (m_stringToParse.Length - ((int)(pos))))) + ". Exception: ") + exc);
}
}
// Building the function's node takes its arguments and removes the function token, which closes
// its bracket; a plain '(' is simply discarded.
if (IsFunction(topOperator)) {
CreateOperatorFromTopOfStack();
}
else {
m_operators.Pop();
}
}
else if (IsArgumentSeparator(token)) {
// A separator pops back to the enclosing '(' or function but leaves it in place, so each argument
// stays a separate operand. For AVERAGE(A,B), B waits on the operand stack until ')' builds the
// node from A and B.
if (0 == m_operators.Count)
throw new MathParseException("Mismatched " + token + " near location: " + m_stringToParse.Substring((int)m_curStringPosition));
string topOperator = m_operators.Peek();
while ((false == topOperator.Equals("(") && false == IsFunction(topOperator))) {
try {
CreateOperatorFromTopOfStack();
topOperator = m_operators.Peek();
}
catch (Exception exc) {
uint pos = m_curStringPosition;
throw new MathParseException((((("Mismatched " + token) + " near location: ") + (m_stringToParse.Substring(((int)(pos)), (m_stringToParse.Length - ((int)(pos))))) + ". Exception: ") + exc));
}
}
}
else
throw new MathParseException((("Unknown token: " + token) + ". Cannot parse input string"));
}
token = GetNextToken();
}
// Anything still on the stack is built now; a leftover '(' fails in CreateOperator or
// ParseOperator and is reported as a syntax error.
while ((0 < m_operators.Count)) {
try {
CreateOperatorFromTopOfStack();
}
catch (Exception exc) {
throw new MathParseException(String.Format("Syntax error in expression. {0:S}", exc.Message));
}
}
m_expression = new TraceMathIntermediateExpression();
// Empty or all-space input gives a null expression, not an error.
if ((0 == m_tempExpression.Count)) {
m_expression.expression = null;
}
else if ((1 == m_tempExpression.Count)) {
m_expression.expression = m_tempExpression.Pop();
}
else {
// More than one operand left means nothing combined them, as in (A)(B); they are listed from the
// top of the stack down, so B is named before A.
StringBuilder exceptionMessage = new StringBuilder();
exceptionMessage.Append("Illegal number of arguments found in expression. Mismatched arguments are:");
if ((0 < m_tempExpression.Count)) {
do {
TraceMathIntermediateExpression.Expression remainderExpression = m_tempExpression.Pop();
TraceMathIntermediateExpression.Expression_Composite c = (remainderExpression as TraceMathIntermediateExpression.Expression_Composite);
if ((null != c)) {
exceptionMessage.AppendFormat(" '{0:S}'", c.op.ToString());
continue;
}
TraceMathIntermediateExpression.Expression_Identifyer ti = (remainderExpression as TraceMathIntermediateExpression.Expression_Identifyer);
if ((null != ti)) {
exceptionMessage.AppendFormat(" 'Trace {0:S}'", FTSCommon.Trace.GetLetterStringFromIndex(ti.GetIndex()));
continue;
}
exceptionMessage.AppendFormat(" '{0:S}'", remainderExpression.ToString());
}while ((0 < m_tempExpression.Count));
}
throw new MathParseException(exceptionMessage.ToString());
}
return m_expression;
}
private void SetParseString(string inputString) {
// Only plain spaces are removed before upper-casing, so ' sqrt( a ) ' tokenizes as SQRT(, A, ).
string stripped = inputString.Replace(" ", string.Empty).ToUpper();
m_stringToParse = stripped;
m_charArrayToParse = stripped.ToCharArray();
m_curStringPosition = 0;
}
// Gets the next valid token of the string in sequential order
private string GetNextToken() {
uint buffPos;
uint endPos;
uint inputStringLength = ((uint)(m_stringToParse.Length));
if ((inputStringLength >= 1)) {
buffPos = m_curStringPosition;
if ((buffPos <= (inputStringLength - 1))) {
string token;
char currentChar = m_charArrayToParse[((int)(buffPos))];
// With no operand yet, '-' is always the negation '_'. Otherwise it is negation after an operator,
// a function, '(' or a separator: A*-2 gives A, *, _, 2, while A-2 keeps the binary '-'.
if ('-' == currentChar) {
if ((0 < m_tempExpression.Count)) {
m_curStringPosition = (m_curStringPosition + 1);
string previousToken = m_previousToken;
if ((IsFunction(previousToken) || IsMathOperation(previousToken) || previousToken.Equals("(") || IsArgumentSeparator(previousToken))) {
m_previousToken = "_";
return "_";
}
else {
m_previousToken = "-";
return "-";
}
}
else {
m_curStringPosition = (m_curStringPosition + 1);
m_previousToken = "_";
return "_"; // unary negation
}
}
// Numbers are runs of digits and dots only, with no sign or exponent; a sign comes from the '_'
// token.
if (Char.IsDigit(currentChar)) {
endPos = (buffPos + 1);
while ((endPos < inputStringLength) && (Char.IsDigit(m_charArrayToParse[((int)(endPos))]) || ('.' == m_charArrayToParse[((int)(endPos))]))) {
endPos = (endPos + 1);
}
}
else if (Char.IsLetter(currentChar)) {
// Letter runs may contain digits and '_', so LOG10 and MIN_HOLD stay whole.
endPos = (buffPos + 1);
while ((endPos < inputStringLength) && (Char.IsDigit(m_charArrayToParse[((int)(endPos))]) || Char.IsLetter(m_charArrayToParse[((int)(endPos))]) || ('_' == m_charArrayToParse[((int)(endPos))]))) {
endPos = (endPos + 1);
}
// A '(' right after the run joins the token: LOG10(A) gives LOG10(, A, ). A trace letter followed
// directly by '(' therefore becomes A(, which no rule in Parse accepts.
if ((endPos < inputStringLength) && ('(' == m_charArrayToParse[((int)(endPos))])) {
endPos = (endPos + 1);
}
}
else {
// Any other character, such as an operator, bracket or separator, is a one-character token.
endPos = (buffPos + 1);
}
token = m_stringToParse.Substring(((int)(buffPos)), ((int)((endPos - buffPos))));
m_curStringPosition = endPos;
this.m_previousToken = token;
return token;
}
}
// null marks the end of input and ends Parse's token loop.
return null;
}
private bool IsOperator(string token) {
bool isMathOrFunction = (IsFunction(token) || IsMathOperation(token));
return isMathOrFunction;
}
private bool IsFunction(string token) {
return (m_unaryFunctionDictionary.ContainsKey(token) || m_binaryFunctionDictionary.ContainsKey(token));
}
private bool IsMathOperation(string token) {
return (((token.Equals("+") || token.Equals("-")) || token.Equals("/") || token.Equals("*") || token.Equals("^") || token.Equals("_")));
}
bool IsArgumentSeparator(string token) {
return (token.Equals(",") || token.Equals(";"));
}
private bool IsUnaryOperator(string token) {
return token.Equals("_");
}
private bool IsBinaryOperator(string token) {
return (token.Equals("+") || token.Equals("-") || token.Equals("/") || token.Equals("*") || token.Equals("^") || m_binaryFunctionDictionary.ContainsKey(token));
}
private bool IsTraceIdentifyer(string token) {
return (-1 != GetTraceIndex(token));
}
/// <summary>
/// Only a single letter A to Z matches; the index is its offset from 'A'.
/// </summary>
private short GetTraceIndex(string token) {
for (ushort idx = 0; (idx < 26); idx++) {
string traceLetterString = new string(((char)(('A' + idx))), 1);
if (token.Equals(traceLetterString))
return ((short)(idx));
}
return -1;
}
private bool IsNumericValue(string token) {
float parsedValue = 0.0f;
return Single.TryParse(token, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue);
}
private float GetNumericValue(string token) {
return float.Parse(token, CultureInfo.InvariantCulture);
}
/// <summary>
/// Higher binds tighter. Negation '_' outranks '^', so -A^2 negates A before raising it to the
/// power. Functions rank below every operator, and 0 covers '(' and anything unknown.
/// </summary>
private uint OperatorPriority(string op) {
if (op.Equals("_"))
return 7;
if (op.Equals("^"))
return 6;
if ((op.Equals("*") || op.Equals("/") || op.Equals("%")))
return 5;
if ((op.Equals("+") || op.Equals("-")))
return 4;
if (m_unaryFunctionDictionary.ContainsKey(op))
return 3;
if (m_binaryFunctionDictionary.ContainsKey(op))
return 2;
return 0;
}
private bool IsLeftAssoc(string op) {
if (this.IsFunction(op))
return false;
return !(op.Equals("^") || op.Equals("_"));
}
private bool IsRightAssoc(string op) {
if (this.IsFunction(op))
return false;
return (op.Equals("^") || op.Equals("_"));
}
/// <summary>
/// Checks argument counts: binary operators need both arguments, '_' and unary functions accept
/// one, no operator may have none, and two arguments are rejected for anything not binary. A single
/// argument is stored in arg1 whichever slot it arrived in.
/// </summary>
private TraceMathIntermediateExpression.Expression CreateOperator(string op, TraceMathIntermediateExpression.Expression arg1, TraceMathIntermediateExpression.Expression arg2) {
if (((null == arg1) || (null == arg2))) {
if ((IsBinaryOperator(op) && (false == (op == "_"))))
throw new MathParseException((("Missing argument to operator: '" + op) + "'"));
}
if (((null == arg1) && (null == arg2)))
throw new MathParseException((("No argument passed to operator: '" + op) + "'"));
if (((null != arg1) && (null != arg2) && (false == IsBinaryOperator(op))))
throw new MathParseException((("Too many arguments passed to operator: '" + op) + "'"));
TraceMathIntermediateExpression.Expression_Composite newExpression = new TraceMathIntermediateExpression.Expression_Composite();
// A numeric operand on either side selects the _SCALAR variant of + - * / and negation, and
// ParseOperator requires one for '^'.
bool isScalar = ((((null != arg1) && arg1.IsNumeric()) || ((null != arg2) && arg2.IsNumeric())));
ParseOperator(op, newExpression, isScalar);
// Negating a numeric literal folds at once: '_' over 2 returns the literal -2 instead of a node.
if ((TraceMathIntermediateExpression.Operator.NEGATE_SCALAR == newExpression.op)) {
TraceMathIntermediateExpression.Expression_Numeric n = (arg2 as TraceMathIntermediateExpression.Expression_Numeric);
if ((null != n)) {
return new TraceMathIntermediateExpression.Expression_Numeric(((-1 * n.GetValue())));
}
else
throw new MathParseException((("Found invalid operator: '" + op) + "' in string. Cannot create an expression. "));
}
if ((null != arg1)) {
if ((null != arg2)) {
newExpression.arg1 = arg1;
newExpression.arg2 = arg2;
}
else {
newExpression.arg1 = arg1;
}
}
else {
if ((null != arg2)) {
newExpression.arg1 = arg2;
}
}
return newExpression;
}
/// <summary>
/// The top operand becomes arg2, and the one beneath becomes arg1 only for binary operators, which
/// keeps source order: A-B gives arg1 A and arg2 B. Unary operators and functions take just the top
/// operand.
/// </summary>
private void CreateOperatorFromTopOfStack() {
string op = m_operators.Pop();
TraceMathIntermediateExpression.Expression arg2 = null;
TraceMathIntermediateExpression.Expression arg1 = null;
if ((0 < m_tempExpression.Count)) {
arg2 = m_tempExpression.Pop();
}
if ((0 < m_tempExpression.Count)) {
if ((IsBinaryOperator(op))) {
arg1 = m_tempExpression.Pop();
}
}
m_tempExpression.Push(CreateOperator(op, arg1, arg2));
}
private void ParseOperator(string op, TraceMathIntermediateExpression.Expression_Composite newExpression, bool isScalar) {
if (op.Equals("^")) {
if ((false == isScalar)) {
throw new System.ArgumentException("Failed to parse input string");
}
else {
newExpression.op = TraceMathIntermediateExpression.Operator.POWER_SCALAR;
}
}
else if (op.Equals("/")) {
TraceMathIntermediateExpression.Operator x = (isScalar ? TraceMathIntermediateExpression.Operator.DIVIDE_SCALAR : TraceMathIntermediateExpression.Operator.DIVIDE_TRACES);
newExpression.op = x;
}
else if (op.Equals("*")) {
TraceMathIntermediateExpression.Operator x = (isScalar ? TraceMathIntermediateExpression.Operator.MULTIPLY_SCALAR : TraceMathIntermediateExpression.Operator.MULTIPLY_TRACES);
newExpression.op = x;
}
else if (op.Equals("+")) {
TraceMathIntermediateExpression.Operator x = (isScalar ? TraceMathIntermediateExpression.Operator.ADD_SCALAR : TraceMathIntermediateExpression.Operator.ADD_TRACES);
newExpression.op = x;
}
else if (op.Equals("_")) {
TraceMathIntermediateExpression.Operator x = (isScalar ? TraceMathIntermediateExpression.Operator.NEGATE_SCALAR : TraceMathIntermediateExpression.Operator.NEGATE_TRACE);
newExpression.op = x;
}
else if (op.Equals("-")) {
TraceMathIntermediateExpression.Operator x = (isScalar ? TraceMathIntermediateExpression.Operator.SUBTRACT_SCALAR : TraceMathIntermediateExpression.Operator.SUBTRACT_TRACES);
newExpression.op = x;
}
else if ((false == m_binaryFunctionDictionary.TryGetValue(op, out newExpression.op)) && (false == m_unaryFunctionDictionary.TryGetValue(op, out newExpression.op)))
throw new MathParseException((("Found invalid operator: '" + op) + "' in string. Cannot create an expression. "));
}
}
}

namespace FTSTraceUpdate {
using FTSTraceMath;
public class RTTraceMathFactory {
public RTTraceMathFactory() {
}
/// <summary>
/// Creates a new object on each call and throws NotImplementedException for options not listed.
/// Notification is switched off on every result before it is returned.
/// </summary>
public virtual TraceMath Generate(RT_MATH_OPTION option) {
TraceMath mathResult;
switch (option) {
case RT_MATH_OPTION.RT_TRACE_MATH_COPY:
mathResult = new TraceMath_Copy();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_FIX:
mathResult = new TraceMath_Fix();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_ENVELOPE:
mathResult = new TraceMath_Envelope();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_AVERAGE:
mathResult = new TraceMath_Average();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_MIN:
mathResult = new TraceMath_Min();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_MAX:
mathResult = new TraceMath_Max();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_FIT_GAUSSIAN:
mathResult = new TraceMath_GaussianFit();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_FIT_LORENTZIAN:
mathResult = new TraceMath_LorentzianFit();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_FIT_POLYNOMIAL:
mathResult = new TraceMath_PolynomialFit();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_DERIVATIVE_FD:
mathResult = new TraceMath_FiniteDifferenceDerivative(0);
break;
case RT_MATH_OPTION.RT_TRACE_MATH_DERIVATIVE_SG:
mathResult = new TraceMath_SavitskyGolayDerivative(0);
break;
case RT_MATH_OPTION.RT_TRACE_MATH_ABSORBANCE:
mathResult = new TraceMath_Absorbance();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_TRANSMISSION:
mathResult = new TraceMath_Transmission();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_ADDITION:
mathResult = new TraceMath_Addition_LinSpace();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SUBTRACTION:
mathResult = new TraceMath_Subtraction_LinSpace();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_MULTIPLICATION:
mathResult = new TraceMath_Multiplication();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_DIVISION:
mathResult = new TraceMath_Division();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_STITCH:
mathResult = new TraceMath_Stitch();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_LOGARITHM:
mathResult = new TraceMath_LogX();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SQUARE_ROOT:
mathResult = new TraceMath_Sqrt();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_EXP:
mathResult = new TraceMath_Exp();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_ADDITION:
mathResult = new TraceMath_AddScalar();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_SUBTRACTION:
mathResult = new TraceMath_SubtractScalar();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_DIVISION:
mathResult = new TraceMath_DivideScalar();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_MULTIPLICATION:
mathResult = new TraceMath_MultiplyScalar();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_SCALAR_POWER:
mathResult = new TraceMath_ScalarPower();
break;
case RT_MATH_OPTION.RT_TRACE_MATH_NEGATE:
mathResult = new TraceMath_Negate();
break;
default:
throw new System.NotImplementedException("RTTraceMathFactory::Generate called with a not implemented type");
}
mathResult.EnableNotify(false);
return mathResult;
}
}
}
