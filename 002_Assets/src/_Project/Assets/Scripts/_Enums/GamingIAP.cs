// The store the in-app purchases go through.
[System.Serializable]
public enum GamingIAP{ None }
