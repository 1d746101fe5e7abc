/*
 * Builds and refreshes the phone's contact list from numbers by cloning obj_example. On the first
 * activation only entries flagged active get a button. Later refreshes create any missing button,
 * show each one only when its conditions pass and it is active, and color the rows alternately. A
 * click either dials a known number or opens the keypad, and make_call matches a typed number to
 * an entry when one has it.
 */
using System.Linq;
using UnityEngine;

public class PhoneSelectNumber : Singleton<PhoneSelectNumber>, IPhoneLayer
{
    public PhoneNumber[] numbers;
    public GameObject obj_example;

    private bool initiliazed;

    public Color odd_normal;
    public Color odd_other;

    public Color even_normal;
    public Color even_other;

    public void onActivate(){
        if (!initiliazed){
            onFirstOpen();
        }
        initiliazed = true;
        update_numbers();
    }

    private void update_numbers(){
        var number_count = numbers.Count();

        for (var i = 0; i < number_count; i++){
            var num = numbers[i];
            if (num.obj == null){
                init(num);
            }
            num.obj.SetActive(Condition.Test(num.condition) && num.active);
            // Parity follows the array index, not the visible order: entries 0 and 2 take the odd_
            // colors and entry 1 the even_ ones, even when entry 1 is hidden.
            if (i % 2 == 0){
                num.set_colors(odd_normal, odd_other);
            }else{
                num.set_colors(even_normal, even_other);
            }
        }
    }

    private void onFirstOpen(){
        foreach (var number in numbers){
            if (number.active){
                init(number);
            }
        }
    }

    private void init(PhoneNumber num){
        var new_obj = Instantiate(obj_example, obj_example.transform.parent);
        new_obj.SetActive(true);
        num.init(new_obj, this);
    }

    public void onClick(PhoneNumber phoneNumber){
        SoundManager.Instance.play_phone_click();
        if (!string.IsNullOrEmpty(phoneNumber.number)) {
            Singleton<PhoneManager>.Instance.call_to_number(phoneNumber);
        }else{
            Singleton<PhoneManager>.Instance.type_number();
        }
    }
    public void make_call(string number){
        var phone_number = numbers.Where(num => num.number == number).FirstOrDefault();
        if (phone_number != null){
            Singleton<PhoneManager>.Instance.call_to_number(phone_number);
        }else{
            Singleton<PhoneManager>.Instance.call_to_number(number);
        }
    }
}
