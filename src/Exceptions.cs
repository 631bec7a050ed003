using System;

/// <summary>
/// Thrown by the games' Validate methods when the balance can't cover a stake.
/// </summary>
public class NotEnoughCoinsException : Exception
{
}

/// <summary>
/// Thrown by the games' Validate methods when a stake would pass the seat's limit.
/// </summary>
public class MaxLimitReachedException : Exception
{
}
