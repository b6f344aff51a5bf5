//One node of the editor's graph
public class AlgorithmData 
{
	public string ID;
	public string Set;
	public string NodeName;
	public string NodePosition;
	public string NodeConnection;
	public string NodeVariable1;
	public string NodeVariable2;
	public string NodeVariable3;
}
