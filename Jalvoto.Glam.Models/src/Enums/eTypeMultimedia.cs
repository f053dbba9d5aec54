/*
 * Multimedia kinds; Image, at 1, is the only member.
 */
namespace Jalvoto.Glam.Models.Enums;

public enum eTypeMultimedia
{
    Image = 1
}
