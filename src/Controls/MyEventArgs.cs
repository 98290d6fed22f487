/*
 * EventArgs subclass carrying one message string. The constructor stores whatever it receives,
 * null included, and Message can replace it afterwards.
 */
#region usings
using System;
#endregion

namespace Normevio.Controls
{
    public class MyEventArgs :EventArgs
    {
        #region fields

        string msg;
     
        #endregion 

        #region constructor
        public MyEventArgs(String messageData)
        {
            msg = messageData;
        }
    #endregion

        #region properties

        public string Message
        {
            get { return msg; }
            set { msg = value; }
}

        #endregion 

    }
}
