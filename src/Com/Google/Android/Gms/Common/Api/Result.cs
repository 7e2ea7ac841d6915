/*
 * C# versions of Play Services result types: results expose a Status; callbacks receive them.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    { 
        void onResult(R arg_Result_1);
        // signature: (Lcom/google/android/gms/common/api/Result;)V
    }
}
