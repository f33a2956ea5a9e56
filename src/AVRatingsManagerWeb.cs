/*
 * Web rating manager that adds nothing to the base class.
 */
using UnityEngine;

public class AVRatingsManagerWeb : AVRatingsManager
{
    
}
