/*
 * The wavefront terms that a custom formula can redefine. The StringValue of a member is its
 * label in the editor and the grid, and, followed by the default term text, the name of the
 * variable that stands for the term's own value in a formula.
 */
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.WavefrontToolkit.FormulaEditor
{
    public enum FormulaTypeEnum
    {
        [StringValue("SEQ")]
        SEQ,
        [StringValue("Sphere")]
        SPHERE,
        [StringValue("Cylinder")]
        CYLINDER,
        [StringValue("Cyl Axis")]
        CYL_AXIS,
        [StringValue("LSA")]
        LSA,
        [StringValue("HOE")]
        HOE,
        [StringValue("Prism")]
        PRISM,
        [StringValue("Prism Axis")]
        PRISM_AXIS,
        [StringValue("Coma")]
        COMA
    }
}
