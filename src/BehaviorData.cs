//One behaviour: the algorithm, parameter and condition index strings, each entry separated by '#'
public class BehaviorData 
{
	public string ID;
	public string Set;
	public string AlgorithmData;
	public string ParameterData;
	public string ConditionData;
}
