/*
 * Drawing layer choices: Behind is zero, InFront one, NotDraw two.
 */
namespace ValdeTra.Mpp
{
    public enum DrawType
    {

        Behind,
        InFront,
        NotDraw

    }
}
