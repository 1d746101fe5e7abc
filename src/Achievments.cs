/*
 * Root object that JsonUtility fills with the configured achievement list.
 */
using UnityEngine;


[System.Serializable]
 public class Achievments
 {
     public Achievment[] achievments;
 }
