//The values that a "?" parameter draws from
public class IF_VariableValueCircle 
{
	public static int[] 	degreeSet 		= { 45, 90, 135, 180 };
	public static int[] 	rangeSet 		= { 50, 100, 150, 200 };
	public static string[] 	direction2DSet 	= { "L", "R" };
	public static string[] 	direction3DSet 	= { "F", "B", "L", "R" };
}
