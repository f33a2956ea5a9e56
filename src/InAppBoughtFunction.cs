// What a bought item grants.
public delegate void InAppBoughtFunction();
