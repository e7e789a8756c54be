/*
 * Drives the manager dialog by reading ManagerDialogModel into ManagerDialogView, wiring the
 * cancel and hire buttons, and coordinating with the list through messenger events. Setup hands
 * the context to the ListView child and OnStart builds the view. OnDestroy disposes every
 * subscription kept in subscribeLists.
 */
using BFF;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ManagerDialogViewModel : AbstractViewModel
{
    ManagerDialogModel model;
    ManagerDialogView view;

    List<IDisposable> subscribeLists = new List<IDisposable>();

    protected override void Setup()
    {
        model = gameObject.GetComponent<ManagerDialogModel>();
        // The child list resolves its Messenger from this context in its Start, so the context
        // must be set before that runs.
        transform.Find("ListView").gameObject.SetContext(context);
    }

    protected override void OnStart()
    {
        view = gameObject.GetComponent<ManagerDialogView>();
        view.cancelBtn.onClick.AddListener(CancelEmploy);
        view.assignBtn.onClick.AddListener(RequestAddManager);
        InitView();
    }

    void RequestAddManager()
    {
        // Only a successful payment continues; otherwise nothing changes.
        if (model.RequestAddManager())
        {
            messenger.Post("msg.guid.cancel.guideto", model.DialogType);
            AddManager();
        }
    }
    void CancelEmploy()
    {
        model.CancelEmploy();
        UpDateCurManager();
    }

    void AddManager()
    {
        model.AddManager();
        // When the slot was empty, the model posts the employ message, which returns here through
        // EmployManager to refresh the current manager. This method itself only updates the cost
        // label.
        UpdateCostText();
    }

    void InitView()
    {
        InitListView();

        view.title.text = model.DialogTitle;

        UpdateCostText();

        UpDateCurManager();
    }

    void UpdateCostText()
    {
        view.assignCost.text = model.AddManagerCost;
        view.assignCost.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    void InitListView()
    {
        // The list reacts only if its Start has already subscribed to this message.
        messenger.Post("msg.game.init.manager.dialog", model.DialogType);

        IDisposable disposable = messenger.Subscribe<int>("msg.game.employ.manager",  ( type) =>
        {
            EmployManager(type);
        });

        subscribeLists.Add(disposable);
    }

    private void EmployManager(int type)
    {
        // Employ events are shared by every dialog type, so only the matching dialog refreshes.
        if (model.DialogType == type)
        {
            UpDateCurManager();
        }
    }

    void UpDateCurManager()
    {
        view.recycleBtn.gameObject.SetActive(false);
        if (model.CurManager == null)
        {
            view.curManagerContent.SetActive(false);
        }
        else
        {
            view.curManagerContent.SetActive(true);

            // imageId indexes view.sprites directly, so it must lie within the array.
            view.curPhoto.sprite = view.sprites[model.CurManager.imageId];

            view.curName.text = model.CurManager.name;
            view.curLevel.text = model.CurManager.level;
            Color color;
            ColorUtility.TryParseHtmlString(model.CurManager.getLevelColor(), out color);
            view.curLevel.color = color;
            view.curDescription.text = model.CurManager.description;
        }
    }

    void OnDestroy()
    {
        if (!PlayerPrefsUtil.GetBool("msg.game.novice.complete"))
        {
            // While the tutorial is not complete, closing the dialog also hides the guide for this
            // dialog type.
            messenger.Post("msg.guid.hide.guideto", model.DialogType);
        }

        for (int i = 0; i < subscribeLists.Count; i++)
        {
            subscribeLists[i].Dispose();
        }
    }
}
