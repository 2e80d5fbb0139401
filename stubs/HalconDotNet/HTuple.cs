// Stand-in for HALCON's HTuple (HalconDotNet): a list of control values (numbers, strings and
// handles), with only the members that ExpressScan calls.
using System;
using System.Linq;

namespace HalconDotNet
{
    public class HTuple
    {
        private readonly object[] values;

        public HTuple(params object[] values)
        {
            this.values = values;
        }

        public static implicit operator HTuple(int value)
        {
            return new HTuple(value);
        }

        public static implicit operator HTuple(double value)
        {
            return new HTuple(value);
        }

        public static implicit operator HTuple(string value)
        {
            return new HTuple(value);
        }

        /// <summary>
        /// Subtracts from the first value only, as an int, where HALCON's tuple subtraction works
        /// on every element and keeps doubles.
        /// </summary>
        public static HTuple operator -(HTuple tuple, int value)
        {
            return new HTuple(tuple.I - value);
        }

        public double D
        {
            get { return Convert.ToDouble(values[0]); }
        }

        public string S
        {
            get { return (string)values[0]; }
        }

        public int Length
        {
            get { return values.Length; }
        }

        public HTuple this[int index]
        {
            get { return new HTuple(values[index]); }
        }

        public string[] ToSArr()
        {
            return values.Cast<string>().ToArray();
        }

        internal int I
        {
            get { return Convert.ToInt32(values[0]); }
        }

        internal object O
        {
            get { return values[0]; }
        }
    }
}
