    /// <summary>
    /// Mutable counter used as the switch parameter; countup adds one to countupNum.
    /// </summary>
    public class TestParam
    {
    	public int countupNum;
    	
    	public void countup(){
    		countupNum += 1;
    	}
    }
