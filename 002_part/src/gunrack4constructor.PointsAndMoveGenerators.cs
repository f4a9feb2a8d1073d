/*
 * Defines two coroutine generators for gunrack4constructor, each built as an enumerator whose
 * _state field picks where MoveNext resumes. GetPointsGenerator refreshes the coin count and
 * stores it in PlayerPrefs under "CurrentCoins". In the editor it uses a fixed 101, and offline it
 * only shows the stored amount. Otherwise it asks Tapjoy for points, waits half a second and
 * copies the owner's TapjoyListener value. MoveToPositionGenerator repeatedly calls the owner's
 * two move methods with a pause between calls. Both read and write the owner's fields directly.
 */
using Boo.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class gunrack4constructor : MonoBehaviour
{
    [Serializable]
    internal sealed class GetPointsGenerator : GenericGenerator<WaitForSeconds>
    {
        internal gunrack4constructor owner;

        public GetPointsGenerator(gunrack4constructor self_)
        {
            this.owner = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            // A new enumerator is returned on each call, so every enumeration starts again at
            // state 0.
            return new GetPointsEnumerator(this.owner);
        }

        [Serializable]
        internal sealed class GetPointsEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal gunrack4constructor owner;

            public GetPointsEnumerator(gunrack4constructor self_)
            {
                this.owner = self_;
            }

            public override bool MoveNext()
            {
                // State 0 is the first call, 2 resumes after the half-second wait and 3 resumes
                // after the one-second wait. Any other state returns false.
                switch (this._state)
                {
                    case 0:
                        if (Application.isEditor)
                        {
                            this.owner.coins = 101;
                            PlayerPrefs.SetInt("CurrentCoins", this.owner.coins);
                            this.owner.ShowCoinAmount();
                            // Leaving the switch goes straight to the finishing step, so these
                            // branches end without any wait.
                            break;
                        }
                        if (Application.internetReachability == NetworkReachability.NotReachable)
                        {
                            this.owner.ShowCoinAmount();
                            break;
                        }
                        TapjoyAndroid.getTapPoints();
                        // Yield records 2 as the state to resume at.
                        return this.Yield(2, new WaitForSeconds(0.5f));

                    case 2:
                        // Copies whatever TapjoyListener holds after the wait, whether or not a
                        // reply has arrived.
                        this.owner.coins = this.owner.TapjoyListener.coins;
                        PlayerPrefs.SetInt("CurrentCoins", this.owner.coins);
                        this.owner.gettingPoints = false;
                        this.owner.ShowCoinAmount();
                        // The test is strict, so exactly 200 coins gets the grey material.
                        if (this.owner.coins > 200)
                        {
                            this.owner.coinText.font.material = this.owner.yellowFontMaterial;
                        }
                        else
                        {
                            this.owner.coinText.font.material = this.owner.greyFontMaterial;
                        }
                        // Pauses one more second before finishing.
                        return this.Yield(3, new WaitForSeconds(1f));

                    case 3:
                        break;

                    default:
                        return false;
                }
                this.YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class MoveToPositionGenerator : GenericGenerator<WaitForSeconds>
    {
        internal gunrack4constructor owner;

        public MoveToPositionGenerator(gunrack4constructor self_)
        {
            this.owner = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new MoveToPositionEnumerator(this.owner);
        }

        [Serializable]
        internal sealed class MoveToPositionEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal int step;
            internal gunrack4constructor owner;

            public MoveToPositionEnumerator(gunrack4constructor self_)
            {
                this.owner = self_;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 0:
                        this.step = 0;
                        break;

                    case 2:
                        this.owner.MoveInAppsToPosition();
                        this.owner.MoveProductsToPosition();
                        this.step++;
                        break;

                    default:
                        return false;
                }
                // The step counter starts at 0 and rises after each pair of calls, so the
                // enumeration waits, moves, and repeats exactly 100 times before ending. With
                // timeBetweenStopNumbers at 0.05 that is 5 seconds in total. The delay is read
                // again on every pass, so changing it takes effect on the next wait.
                if (this.step < 100)
                {
                    return this.Yield(2, new WaitForSeconds(this.owner.timeBetweenStopNumbers));
                }
                this.YieldDefault(1);
                return false;
            }
        }
    }
}
