/*
 * Generic event payloads for the broker, carrying one or two public values, info1 and info2. The
 * two-value form extends the one-value form, so info1 is shared between them.
 */
using System;

public class InfoEventArgs<T> : EventArgs
{
    public T info1;

    public InfoEventArgs()
    {
        this.info1 = default;
    }

    public InfoEventArgs(T info)
    {
        this.info1 = info;
    }
}

public class InfoEventArgs<T0, T1> : InfoEventArgs<T0>
{
    public T1 info2;

    public InfoEventArgs()
    {
        this.info2 = default;
    }

    public InfoEventArgs(T0 info1, T1 info2) : base(info1)
    {
        this.info2 = info2;
    }
}
