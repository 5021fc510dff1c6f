/*
 * Loads a banner ad in a coroutine, counting unscaled time so a timeScale of zero does not stop
 * the 30 s timeout. A request still UNKNOWN after 30 s becomes FAIL; while the result is FAIL, the
 * coroutine waits 5 s of real time and requests again, and it ends only when something sets the
 * result to LOADED.
 */
using UnityEngine;
using System.Collections;

public class ADServiceBanner : ADServiceFormat {

    const float LOAD_TIME_OUT = 30f;
    const float RETRY_WAIT_TIME = 5f;

    Broadcaster.MIC onLoadBanner = new Broadcaster.MIC();

    public Broadcaster OnLoadBanner {
        get { return onLoadBanner.Broadcaster; }
    }

    public IEnumerator Initialize ()
    {
        MakeBanner();
        RequestBanner();

        float elapsedTime = 0f;

        while ( result != LoadResult.LOADED )
        {
            while ( result == LoadResult.UNKNOWN )
            {
                yield return null;
                elapsedTime += Time.unscaledDeltaTime;

                if ( elapsedTime > LOAD_TIME_OUT )
                {
                    elapsedTime = 0f;
                    result = LoadResult.FAIL;
                }
            }

            if ( result == LoadResult.FAIL )
            {
                yield return new WaitForSecondsRealtime ( RETRY_WAIT_TIME );
                RequestBanner();
            }
        }
    }

    void MakeBanner () { }
    void RequestBanner () { }
}
