/*
 * Forms a criterion's question can take, numbered 0 to 3 in declaration order.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeCritere
    {
        QuestionOuiNon,
        Selection,
        EtatProprete,
        MultiplesSousCriteres
    }
}
