/*
 * Criterion answer: yes is 1, then no (2) and not given (3).
 */
namespace Jalvoto.Glam.Models.Enums;

public enum eCritereReponse
{
    Oui = 1,
    Non,
    NonRenseignee
}
