/*
 * Holds a static animal counter that any code can read and write.
 */
using UnityEngine;

public class GlobalVariables
{
	public static int animalCount{get;set;}
	
	void Awake()
	{
		
        animalCount = 0; 
	}
	
}
